using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 전체 게임을 컨트롤 하는 클래스
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// 싱글톤 적용
    /// </summary>
    private static GameController instance;
    /// <summary>
    /// Finds or builds the single controller the first time it is read.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameController>();

                if (instance == null) //인스턴스 없을 시 새로 생성
                {
                    var obj = new GameObject("Game Controller");

                    var socketObj = new GameObject("Socket Handler");
                    socketObj.AddComponent<SocketHandler>();
                    socketObj.transform.SetParent(obj.transform, false);

                    var debugObj = new GameObject("Debug Manager");
                    debugObj.AddComponent<DebugManager>();
                    debugObj.transform.SetParent(obj.transform, false);

                    // Adding the component runs Awake at once, which calls Initialize. The Socket
                    // Handler and Debug Manager children must already be attached so that
                    // GetComponentInChildren finds them.
                    instance = obj.AddComponent<GameController>();
                }

                // Initialize returns early once it has run, so this second call after Awake does
                // nothing.
                instance.Initialize();
            }

            return instance;
        }
    }

    /// <summary>
    /// 플레이어의 태그 이름
    /// </summary>
    public const string PlayerTag = "Player";

    /// <summary>
    /// 테스트 유저 ID
    /// </summary>
    public const int TestUserID = 0;
    /// <summary>
    /// 퀵슬롯 한도
    /// </summary>
    public const int QuickslotLimit = 8;
    /// <summary>
    /// 가방 인벤토리 한도
    /// </summary>
    public const int BagLimit = 10;

    /// <summary>
    /// 서버로 부터 전송 받은 화면 영역
    /// </summary>
    private Rect screenRect;
    /// <summary>
    /// 유니티 프리팹 목록
    /// </summary>
    private GameObject[] prefabs;
    /// <summary>
    /// 유니티 스프라이트 목록
    /// </summary>
    private Dictionary<string, Sprite> sprites;

    /// <summary>
    /// 소켓 핸들러
    /// </summary>
    private SocketHandler socketHandler;
    /// <summary>
    /// 디버그 매니저
    /// </summary>
    private DebugManager debugManager;
    /// <summary>
    /// 인풋 컨트롤러
    /// </summary>
    private InputController inputController;

    //서버 객체 관련
    /// <summary>
    /// 서버에서 생성한 유니티 객체 목록
    /// </summary>
    private List<ServerObject> serverObjects;
    /// <summary>
    /// 유저의 데이터
    /// </summary>
    private PlayerData playerData;
    /// <summary>
    /// 아이템 목록
    /// </summary>
    private List<ItemData> itemList;
    /// <summary>
    /// 채팅 로그 목록
    /// </summary>
    private List<ChattingData> chattingLogs;

    /// <summary>
    /// 갱신할 유저 패널 목록
    /// </summary>
    private List<IUpdateUI> panels;
    /// <summary>
    /// 유저 패널에 표시될 정보
    /// </summary>
    private UIContentData uiContentData;

    /// <summary>
    /// 초기화 되었는가?
    /// </summary>
    private bool isInitialized;

    private Vector2 debugCirclePos;
    private bool isDrawDebugCircle;

    private void Awake()
    {
        // Only the first controller becomes the instance. Any later one destroys its whole object,
        // children included.
        if (instance == null)
        {
            instance = this;
            Initialize();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    private void Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        // Keeps this object, with its children, alive across scene loads.
        DontDestroyOnLoad(this);
        // A SocketHandler must be among this object's children, or the subscription below throws.
        socketHandler = GetComponentInChildren<SocketHandler>();
        debugManager = GetComponentInChildren<DebugManager>();

        // The scene's InputController may not exist yet, so BlockInput looks it up again when
        // needed.
        inputController = FindObjectOfType<InputController>();

        //메시지 이벤트 핸들러 등록
        socketHandler.onMessage += OnMessage;

        //네트워크 구현에만 관련된 클래스 초기화
        serverObjects = new List<ServerObject>();
        playerData = new PlayerData();
        itemList = new List<ItemData>();

        //서버에 시작 신호 송신
        var packet = new PacketMap(MessageID.OnStart.ToString());
        SendPacket(packet);

        prefabs = Resources.LoadAll<GameObject>("Prefabs");

        var spriteArray = Resources.LoadAll<Sprite>("Sprites");
        sprites = new Dictionary<string, Sprite>();
        for (int i = 0; i < spriteArray.Length; i++)
        {
            // Sprite names must be unique under Resources/Sprites, because Dictionary.Add throws
            // on a duplicate key.
            sprites.Add(spriteArray[i].name, spriteArray[i]);
        }

        //UI 초기화
        chattingLogs = new List<ChattingData>();
        panels = new List<IUpdateUI>();
        uiContentData = new UIContentData();

        isInitialized = true;
    }

    /// <summary>
    /// 명령 메시지 파싱, 처리
    /// </summary>
    public void OnMessage(string packet)
    {
        PacketMap data = JsonManager.ReadMap(packet);

        // An unrecognised ID comes back as the enum's zero value (see ConvertToEnum) and is
        // handled as whichever command that value is.
        switch (ConvertToEnum<CommandID>(data.ID()))
        {
            case CommandID.SetScreenRect: //화면 범위 설정
                SetScreenRect(data);
                break;
            case CommandID.AddDebugLine: //디버그 라인 추가
                AddDebugLine(data);
                break;
            case CommandID.CreateObject: //객체 생성 명령
                CreateObject(data);
                break;
            case CommandID.DestroyObject: //객체 삭제 명령
                DestroyObject(data);
                break;
            case CommandID.MoveObject: //객체 이동 명령
                MoveObject(data);
                break;
            case CommandID.StopObject: //객체 정지 명령
                StopObject(data);
                break;
            case CommandID.Follow: //객체 따라가기 명령
                Follow(data);
                break;
            case CommandID.Attack: //객체 공격 명령
                Attack(data);
                break;
            case CommandID.Heal: //캐릭터 치유 명령
                Heal(data);
                break;
            case CommandID.Stun: //캐릭터 스턴 명령
                Stun(data);
                break;
            case CommandID.UpdatePlayerUIs: //유저 UI 갱신 명령
                UpdatePlayerUIs(data);
                break;
            case CommandID.Debug_CreateCircle:
                Debug_CreateCircle(data);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 에러 로깅
    /// </summary>
    public void ErrorLog(string message)
    {
        Debug.LogError(message);
    }

    /// <summary>
    /// 씬 이동
    /// </summary>
    public void LoadScene(string sceneName)
    {
        // Panels are dropped before the scene changes, so panels in the new scene have to register
        // themselves again.
        ClearPanels();

        SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// 종료
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// 명령 송신
    /// </summary>
    public void SendPacket(PacketMap data)
    {
        socketHandler.Send(JsonManager.WriteMap(data));
    }

    /// <summary>
    /// UI 업데이트 등록
    /// </summary>
    public void RegisterPanel(IUpdateUI panel)
    {
        // A panel registered twice is still updated only once per refresh.
        if (!panels.Contains(panel))
        {
            panels.Add(panel);
        }
    }

    /// <summary>
    /// UI 업데이트 삭제
    /// </summary>
    public void RemovePanel(IUpdateUI panel)
    {
        if (panels.Contains(panel))
        {
            panels.Remove(panel);
        }
    }

    /// <summary>
    /// UI 업데이트
    /// </summary>
    public void UpdatePanels()
    {
        // The content object gets references to the live lists, not copies, so panels also see
        // later changes.
        uiContentData.Update(playerData, serverObjects, itemList, chattingLogs);

        // A panel must not register or remove panels from inside UpdateUI. Changing the list
        // during this foreach throws.
        foreach (var item in panels)
        {
            item.UpdateUI(uiContentData);
        }
    }

    /// <summary>
    /// UI 업데이트 초기화
    /// </summary>
    public void ClearPanels()
    {
        panels.Clear();
    }

    /// <summary>
    /// 표시할 대상표시 생성
    /// </summary>
    public void ShowTargetMark(int targetID)
    {
        playerData.TargetID = targetID;

        UpdatePanels(); //화면갱신
    }
    /// <summary>
    /// 표시할 대상표시 제거
    /// </summary>
    public void DisappearTargetMark()
    {
        // -1 means no target. Object IDs are list indices starting at 0, so IsTarget then matches
        // nothing.
        playerData.TargetID = -1;

        UpdatePanels(); //화면갱신
    }
    /// <summary>
    /// 해당 객체가 타겟인가?
    /// </summary>
    public bool IsTarget(ServerObject serverObject)
    {
        return serverObject.ID == playerData.TargetID;
    }

    /// <summary>
    /// 인풋 컨트롤러 입력을 차단
    /// </summary>
    public void BlockInput(bool value)
    {
        // Looked up again here because the controller can be created before the scene's
        // InputController exists.
        if (inputController == null)
        {
            inputController = FindObjectOfType<InputController>();
        }

        if (inputController != null)
        {
            inputController.enabled = !value;
        }
    }

    /// <summary>
    /// 서버에서 전달한 화면 범위 설정
    /// </summary>
    private void SetScreenRect(PacketMap data)
    {
        float x = float.Parse(data.Get("x"));
        float y = float.Parse(data.Get("y"));
        float width = float.Parse(data.Get("width"));
        float height = float.Parse(data.Get("height"));

        screenRect.Set(x, y, width, height);
    }

    /// <summary>
    /// 디버그 라인 추가
    /// </summary>
    private void AddDebugLine(PacketMap data)
    {
        int fromID = int.Parse(data.Get("fromID"));
        int toID = int.Parse(data.Get("toID"));

        debugManager.AddLine(serverObjects[fromID].transform,
                serverObjects[toID].transform);
    }

    /// <summary>
    /// 객체 생성
    /// </summary>
    private void CreateObject(PacketMap data)
    {
        // The new object is appended to the list and then looked up by this id, so id must equal
        // the current object count. Example: with three objects present, the next created object
        // must have id 3.
        int id = int.Parse(data.Get("id"));
        var type = ConvertToEnum<ServerObjectType>(data.Get("type"));
        string tag = data.Get("tag");
        string name = data.Get("name");
        float x = float.Parse(data.Get("x"));
        float y = float.Parse(data.Get("y"));
        float width = float.Parse(data.Get("width"));
        float height = float.Parse(data.Get("height"));

        GameObject obj = CreateGameObject(name, tag, x, y);

        // Types other than None and Actor are instantiated but never entered in the object list.
        switch (type)
        {
            case ServerObjectType.None:
                AddServerObject(obj, id, width, height);
                break;
            case ServerObjectType.Actor:
                float hp = float.Parse(data.Get("hp"));
                float hpMax = float.Parse(data.Get("hpMax"));
                AddActor(obj, id, width, height, hp, hpMax);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 객체 삭제
    /// </summary>
    private void DestroyObject(PacketMap data)
    {
        // Object IDs are list indices, so removing one shifts every later object down by one. The
        // loop below renumbers all of them to match. Example: removing ID 1 from objects 0 to 3
        // leaves three objects, and the old 2 and 3 become 1 and 2. Every ID the server sends
        // afterwards has to follow the same renumbering.
        int id = int.Parse(data.Get("objID"));

        // The object is taken out before removal so it can still be disposed of after the
        // renumbering.
        ServerObject destroyObj = serverObjects[id];
        serverObjects.RemoveAt(id);

        //남은 객체들의 번호 변경
        for (int i = 0; i < serverObjects.Count; i++)
        {
            serverObjects[i].Initialize(i, serverObjects[i].Type);
        }

        switch (destroyObj.Type)
        {
            // Actors are handed to Die instead of being destroyed here.
            case ServerObjectType.Actor:
                (destroyObj as GameActor).Die();
                break;
            default:
                Destroy(destroyObj.gameObject);
                break;
        }

        UpdatePanels();
    }
    /// <summary>
    /// 객체 이동
    /// </summary>
    private void MoveObject(PacketMap data)
    {
        int id = int.Parse(data.Get("id"));
        float x = float.Parse(data.Get("x"));
        float y = float.Parse(data.Get("y"));

        serverObjects[id].Move(new Vector3(x, y));
    }
    /// <summary>
    /// 객체 정지
    /// </summary>
    private void StopObject(PacketMap data)
    {
        int id = int.Parse(data.Get("id"));
        float x = float.Parse(data.Get("x"));
        float y = float.Parse(data.Get("y"));

        // A stop for an id past the end of the list is ignored.
        if (id < serverObjects.Count)
        {
            serverObjects[id].Stop(x, y);
        }
    }
    /// <summary>
    /// 객체 따라가기
    /// </summary>
    private void Follow(PacketMap data)
    {
        int actorID = int.Parse(data.Get("actorID"));
        int targetID = int.Parse(data.Get("targetID"));
        float distance = float.Parse(data.Get("distanceToTarget"));

        // Both IDs must be valid indices into the object list.
        serverObjects[actorID].Follow(serverObjects[targetID].transform,
            distance);

        //유저가 객체를 따라가는 경우
        if (IsPlayer(serverObjects[actorID]))
        {
            ShowTargetMark(targetID); //타겟 표시
        }
    }
    /// <summary>
    /// 캐릭터 객체 공격
    /// </summary>
    private void Attack(PacketMap data)
    {
        int actorID = int.Parse(data.Get("actorID"));
        int targetID = int.Parse(data.Get("targetID"));
        float hp = float.Parse(data.Get("hp"));
        float hpMax = float.Parse(data.Get("hpMax"));

        serverObjects[actorID].Attack();

        // SetActorStatus ignores a target index at or past the end of the list.
        SetActorStatus(targetID, hp, hpMax);

        //유저가 객체를 공격하는 경우
        if (IsPlayer(serverObjects[actorID]))
        {
            ShowTargetMark(targetID); //타겟 표시
        }
    }
    /// <summary>
    /// 캐릭터 치유
    /// </summary>
    private void Heal(PacketMap data)
    {
        int targetID = int.Parse(data.Get("targetID"));
        float hp = float.Parse(data.Get("hp"));
        float hpMax = float.Parse(data.Get("hpMax"));

        SetActorStatus(targetID, hp, hpMax);
    }
    /// <summary>
    /// 캐릭터 스턴
    /// </summary>
    private void Stun(PacketMap data)
    {
        int targetID = int.Parse(data.Get("targetID"));
        // The target must be a GameActor, because the cast below yields null for any other object.
        float time = float.Parse(data.Get("time"));

        (serverObjects[targetID] as GameActor).Stun(time);

        UpdatePanels(); //화면갱신
    }

    /// <summary>
    /// 유저의 정보 갱신
    /// </summary>
    private void UpdatePlayerUIs(PacketMap data)
    {
        //미리보기
        PacketMap.MapData preview = data.GetMap("preview");
        // These counts set the array sizes and loop bounds for the bag, quickslot and item list
        // sections below.
        int bagLimit = int.Parse(preview.Get("bagLimit"));
        int quickslotLimit = int.Parse(preview.Get("quickslotLimit"));
        int itemListCount = int.Parse(preview.Get("itemListCount"));

        //가방 길이 갱신
        if (playerData.Bag.Length != bagLimit)
        {
            // The arrays are reallocated only when the size changes. Otherwise they are reused,
            // and every slot is overwritten below.
            playerData.Bag = new ItemData[bagLimit];
        }

        //퀵슬롯 길이 갱신
        if (playerData.Quickslots.Length != quickslotLimit)
        {
            playerData.Quickslots = new ItemData[quickslotLimit];
        }

        //캐릭터 정보
        PacketMap.MapData characterInfo = data.GetMap("characterInfo");
        int lv = int.Parse(characterInfo.Get("lv"));
        int exp = int.Parse(characterInfo.Get("exp"));
        int expMax = int.Parse(characterInfo.Get("expMax"));

        playerData.Lv = lv;
        playerData.Exp = exp;
        playerData.ExpMax = expMax;

        //재화
        PacketMap.MapData resource = data.GetMap("resource");
        int gold = int.Parse(resource.Get("gold"));
        playerData.Gold = gold;

        //가방
        PacketMap.MapData bag = data.GetMap("bag");
        // Bag slots are read as keys item_0 up to item_(bagLimit - 1). A missing key leaves that
        // slot null.
        for (int i = 0; i < bagLimit; i++)
        {
            string key = "item_" + i;
            //비어있음
            if (!(bag.ContainKey(key)))
            {
                playerData.Bag[i] = null;
                continue;
            }

            //비어있지 않음
            var item = bag.GetMap(key);
            string name = item.Get("name");
            int count = int.Parse(item.Get("count"));
            int cost = int.Parse(item.Get("cost"));

            var itemData = new ItemData();
            // Every item name must match a loaded sprite, or the lookup throws
            // KeyNotFoundException.
            itemData.Set(sprites[name], count, cost);
            playerData.Bag[i] = itemData;
        }

        //퀵슬롯
        PacketMap.MapData quickslots = data.GetMap("quickslots");
        for (int i = 0; i < quickslotLimit; i++)
        {
            string key = "item_" + i;
            //비어있음
            if (!(quickslots.ContainKey(key)))
            {
                playerData.Quickslots[i] = null;
                continue;
            }

            //비어있지 않음
            var item = quickslots.GetMap(key);
            string name = item.Get("name");
            int count = int.Parse(item.Get("count"));
            int cost = int.Parse(item.Get("cost"));

            var itemData = new ItemData();
            itemData.Set(sprites[name], count, cost);
            playerData.Quickslots[i] = itemData;
        }

        //스킬
        playerData.Skills.Clear();
        PacketMap.MapData skills = data.GetMap("skills");
        // The loop runs up to the map's size, so skill keys are expected to be numbered from 0
        // without gaps. Example: keys skill_0 and skill_2 give a size of 2, so skill_1 is skipped
        // as missing and skill_2 is never read.
        for (int i = 0; i < skills.Size(); i++)
        {
            string key = "skill_" + i;
            //비어 있음
            if (!(skills.ContainKey(key)))
            {
                continue;
            }

            //비어있지 않음
            var skill = skills.GetMap(key);
            string name = skill.Get("name");
            var skillData = new ItemData();
            // Skills reuse ItemData with a count of 1 and a cost of 0.
            skillData.Set(sprites[name], 1, 0);
            playerData.Skills.Add(skillData);
        }

        //아이템 목록
        this.itemList.Clear();
        PacketMap.MapData itemList = data.GetMap("itemList");
        // Unlike the bag, every key item_0 up to item_(itemListCount - 1) must be present, since
        // no key check is made.
        for (int i = 0; i < itemListCount; i++)
        {
            var item = itemList.GetMap("item_" + i);
            string name = item.Get("name");
            int count = int.Parse(item.Get("count"));
            int cost = int.Parse(item.Get("cost"));

            var itemData = new ItemData();
            itemData.Set(sprites[name], count, cost);
            this.itemList.Add(itemData);
        }

        //채팅 로그
        chattingLogs.Clear();
        PacketMap.MapData logs = data.GetMap("chattingLog");
        // Every key log_0 up to log_(size - 1) must be present.
        for (int i = 0; i < logs.Size(); i++)
        {
            var log = logs.GetMap("log_" + i);
            string kind = log.Get("kind");
            string sender = log.Get("sender");
            string message = log.Get("message");

            var logData = new ChattingData();
            logData.kind = kind;
            logData.sender = sender;
            logData.message = message;
            chattingLogs.Add(logData);
        }

        // The UI is refreshed once, after every section has been applied.
        UpdatePanels(); //화면갱신
    }


    public void Debug_CreateCircle(PacketMap data)
    {
        debugCirclePos = Vector2.zero;
        debugCirclePos.x = float.Parse(data.Get("posX"));
        debugCirclePos.y = float.Parse(data.Get("posY"));

        // The circle stays drawn from here on, because nothing resets this flag.
        isDrawDebugCircle = true;
    }

    /// <summary>
    /// 유니티로 객체 생성
    /// </summary>
    private GameObject CreateGameObject(string prefabName, string objTag,
        float x, float y)
    {
        // The prefab name must match an asset under Resources/Prefabs. With no match, FindPrefab
        // returns null and Instantiate throws.
        var obj = Instantiate(FindPrefab(prefabName),
                                new Vector3(x, y, 0),
                                Quaternion.identity);
        // Renaming drops the "(Clone)" suffix Unity adds, so the object name equals the prefab
        // name.
        obj.name = prefabName;
        // An empty tag keeps the prefab's own tag. A non-empty tag must be defined in the
        // project's tag list, or Unity throws.
        if (!string.IsNullOrEmpty(objTag))
        {
            obj.tag = objTag;
        }

        return obj;
    }
    /// <summary>
    /// 서버 객체 추가
    /// </summary>
    private void AddServerObject(GameObject obj, int id, float width, float height)
    {
        var serverObj = obj.GetComponent<ServerObject>();
        serverObj.Initialize(id, ServerObjectType.None);
        // The SetSize lookup below uses id, so it finds this object only when id equals the index
        // this Add used.
        serverObjects.Add(serverObj);

        //객체 사이즈 설정
        serverObjects[id].SetSize(width, height);
    }

    /// <summary>
    /// 게임 캐릭터 추가
    /// </summary>
    private void AddActor(GameObject obj, int id, float width, float height,
        float hp, float hpMax)
    {
        var actor = obj.GetComponent<GameActor>();
        actor.Initialize(id, ServerObjectType.Actor);
        // The actor is added before SetActorStatus runs, because that method ignores indices not
        // yet in the list.
        serverObjects.Add(actor);

        //HP 설정
        SetActorStatus(id, hp, hpMax);

        //유저의 캐릭터일 경우
        if (IsPlayer(serverObjects[id]))
        {
            // The object tagged Player becomes the user's character.
            playerData.Character = serverObjects[id] as GameActor;
            UpdatePanels(); //화면갱신
        }

        //객체 사이즈 설정
        serverObjects[id].SetSize(width, height);
    }

    /// <summary>
    /// 캐릭터 상태 설정
    /// </summary>
    private void SetActorStatus(int index, float hp, float hpMax)
    {
        // An index at or past the end is ignored, but a negative index still throws.
        if (index >= serverObjects.Count)
        {
            return;
        }

        // An object that is not a GameActor yields null here.
        var actor = (serverObjects[index] as GameActor);
        actor.HP = hp;
        actor.HPMax = hpMax;

        UpdatePanels(); //화면갱신
    }

    /// <summary>
    /// 유저의 객체인가?
    /// </summary>
    private bool IsPlayer(ServerObject obj)
    {
        return obj.tag.Equals(PlayerTag);
    }

    /// <summary>
    /// 프리팹 이름으로 해당 프리팹을 찾아서 반환
    /// </summary>
    private GameObject FindPrefab(string name)
    {
        // This is a linear search. The first prefab with a matching name wins, and null is
        // returned when none matches.
        foreach (var item in prefabs)
        {
            if (item.name.Equals(name))
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 문자열 값을 해당 enum 값으로 반환
    /// </summary>
    private T ConvertToEnum<T>(string value)
    {
        // Names are compared exactly, so matching is case-sensitive. With no match, the enum's
        // zero value is returned.
        var items = (T[])System.Enum.GetValues(typeof(T));
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].ToString().Equals(value))
            {
                return items[i];
            }
        }

        return default(T);
    }

#region #.UI Content Data

    /// <summary>
    /// Holds references to the controller's live data, not snapshots.
    /// </summary>
    public class UIContentData
    {
        /// <summary>
        /// 유저의 데이터
        /// </summary>
        public PlayerData PlayerData;
        /// <summary>
        /// 서버 객체 목록
        /// </summary>
        public List<ServerObject> ServerObjects;
        /// <summary>
        /// 아이템 목록
        /// </summary>
        public List<ItemData> ItemList;
        /// <summary>
        /// 채팅 로그 목록
        /// </summary>
        public List<ChattingData> ChattingLogs;

        /// <summary>
        /// UI 데이터를 갱신
        /// </summary>
        public void Update(PlayerData playerData, List<ServerObject> serverObjects,
            List<ItemData> itemList, List<ChattingData> chattingLogs)
        {
            PlayerData = playerData;
            ServerObjects = serverObjects;
            ItemList = itemList;
            ChattingLogs = chattingLogs;
        }
    }

#endregion

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        // Gizmos only appear in the editor. Before SetScreenRect runs, the rectangle is all zero,
        // so the box is drawn as a point at the origin.
        Gizmos.DrawWireCube(screenRect.center, screenRect.size);

        if (isDrawDebugCircle)
        {
            Gizmos.DrawSphere(debugCirclePos, 0.1F);
        }
    }
}
