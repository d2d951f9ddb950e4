using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 입력을 담당하는 클래스
/// </summary>
public class InputController : MonoBehaviour
{
    /// <summary>
    /// 조이스틱을 사용하는지 설정
    /// </summary>
    public bool IsUseJoystick;

    /// <summary>
    /// When set, movement comes from clicking or tapping the ground, and axis input is not read.
    /// </summary>
    public bool IsTabMovement;

    /// <summary>
    /// 조종하는 캐릭터 객체
    /// </summary>
    private GameActor actor;

    /// <summary>
    /// 키 상태
    /// </summary>
    private KeyState keyState;
    /// <summary>
    /// 키 입력 값
    /// </summary>
    private Vector2 axis;
    /// <summary>
    /// 이전 키 입력 값
    /// </summary>
    private Vector2 prevAxis;

    public enum KeyState
    {
        None, Down, Up, Stay
    }

    private void Start()
    {
        StartCoroutine(FindPlayer());
    }

    private void Update()
    {
        //제어 캐릭터가 없을경우
        if (actor == null)
        {
            return;
        }

        if (IsTabMovement)
        {
            //PC
            if (Input.GetMouseButtonUp(0))
            {
                Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // z is cleared so the point lies on the 2D plane that OverlapPoint tests.
                position.z = 0;

                var hitCollider = Physics2D.OverlapPoint(position);
                if (hitCollider != null && hitCollider.CompareTag("Ground"))
                {
                    OnClickGround(position);
                }
            }
            //Mobile
            else if (Input.touchCount > 0)
            {
                // Only the first touch is used, and only when it ends.
                var touch = Input.GetTouch(0);

                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
                touchPosition.z = 0;

                var hitCollider = Physics2D.OverlapPoint(touchPosition);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        break;
                    case TouchPhase.Moved:
                        break;
                    case TouchPhase.Ended:
                        if (hitCollider != null && hitCollider.CompareTag("Ground"))
                        {
                            OnClickGround(touchPosition);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            //키 입력값 가져오기
            if (IsUseJoystick)
            {
                axis.x = SimpleInput.GetAxisRaw("Joystick_Horizontal");
                axis.y = SimpleInput.GetAxisRaw("Joystick_Vertical");
            }
            else
            {
                axis.x = Input.GetAxisRaw("Horizontal");
                axis.y = Input.GetAxisRaw("Vertical");
            }


            //이전 키 입력 값이 0
            if (prevAxis == Vector2.zero)
            {
                //이전 키 입력 값과 현재 키 입력 값의 차이가 있을 경우
                if (axis != Vector2.zero)
                {
                    // Down is raised only when input goes from zero to non-zero, and Up only when
                    // it returns to zero. A change of direction while held stays Stay.
                    keyState = KeyState.Down;
                }
            }
            else //이전 키 입력 값이 0이 아닐 경우
            {
                //현재 키 입력 값이 0인 경우
                if (axis == Vector2.zero)
                {
                    keyState = KeyState.Up;
                }
            }

            //키 상태에 따른 처리
            switch (keyState)
            {
                // Down and Up each last one frame before becoming Stay and None. Example: axis
                // values of zero, (1,0), (0,1), zero over four frames send nothing, Down, Stay,
                // Up.
                case KeyState.Down: //내림
                    OnAxisKeyDown();
                    keyState = KeyState.Stay;
                    break;
                case KeyState.Stay: //유지
                    OnAxisKeyStay();
                    break;
                case KeyState.Up: //올림
                    OnAxisKeyUp();
                    keyState = KeyState.None;
                    break;
                default: //NONE
                    break;
            }

            //키 입력 값 최신화
            prevAxis = axis;
        }

        
    }

    /// <summary>
    /// 테스트 캐릭터 찾기
    /// </summary>
    private IEnumerator FindPlayer()
    {
        GameObject player = null;
        while (true)
        {
            player = GameObject.FindGameObjectWithTag(GameController.PlayerTag);
            if (player != null)
            {
                break;
            }

            // Waits one frame between searches until an object tagged Player exists.
            yield return null;
        }

        // If the tagged object has no GameActor, actor stays null and input stays inactive, and
        // the search does not run again.
        actor = player.GetComponent<GameActor>(); //게임 캐릭터 가져오기
    }

    /// <summary>
    /// 키가 내려갔을 경우 메시지 송신
    /// </summary>
    private void OnAxisKeyDown()
    {
        var data = new PacketMap(MessageID.OnAxisKeyDown.ToString());
        data.Put("id", actor.ID.ToString());
        data.Put("axisX", axis.x.ToString());
        data.Put("axisY", axis.y.ToString());
        GameController.Instance.SendPacket(data);
    }
    /// <summary>
    /// 키가 올라갔을 경우 메시지 송신
    /// </summary>
    private void OnAxisKeyUp()
    {
        var data = new PacketMap(MessageID.OnAxisKeyUp.ToString());
        data.Put("id", actor.ID.ToString());
        GameController.Instance.SendPacket(data);
    }
    /// <summary>
    /// 키가 유지될 경우 메시지 송신
    /// </summary>
    private void OnAxisKeyStay()
    {
        var data = new PacketMap(MessageID.OnAxisKeyStay.ToString());
        data.Put("id", actor.ID.ToString());
        data.Put("axisX", axis.x.ToString());
        data.Put("axisY", axis.y.ToString());
        GameController.Instance.SendPacket(data);
    }

    /// <summary>
    /// 클릭하여 지면 위를 클릭 했을 경우 메시지 송신
    /// </summary>
    private void OnClickGround(Vector3 mousePosition)
    {
        // The move starts locally before the server is told.
        actor.MoveTo(mousePosition);

        var data = new PacketMap(MessageID.OnClickGround.ToString());
        // The user ID sent here is the fixed TestUserID, while the axis messages send the actor's
        // ID.
        data.Put("userID", "" + GameController.TestUserID); //임시 인덱스
        data.Put("posX", "" + mousePosition.x);
        data.Put("posY", "" + mousePosition.y);
        GameController.Instance.SendPacket(data);

        // Clicking the ground clears any target mark.
        GameController.Instance.DisappearTargetMark();
    }
}
