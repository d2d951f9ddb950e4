/*
 * Converts between the packet classes and a bracketed JSON-like text of the form
 * {"id":"M","datas":[{"key":"value","child":[{...}]}]}. WriteMap and WriteMapData build that text
 * from a PacketMap, with nested maps written as "key":[{...}]. ReadMap reverses it in two passes:
 * the first splits the message id from the data section, and the second scans the data section one
 * character at a time, calling ReadMapData for each nested [ so that it fills a child map. Both
 * reading methods work on the static jsonReader and prevToken and on static loop counters, so only
 * one ReadMap can run at a time. ReadList and WriteList hand PacketList to Unity's JsonUtility
 * instead.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// JSON 형식 문자열을 파싱 편집 관리하는 클래스
/// </summary>
public class JsonManager
{
    private const string WORD_BREAK = "{}[],:\""; //파싱에 관련된 특수 문자들

    /// <summary>
    /// 배열 형식 읽기
    /// </summary>
    /// <param name="packet">JSON 원본</param>
    /// <returns></returns>
    public static PacketList ReadList(string packet)
    {
        // JsonUtility fills PacketList's private id and datas fields because they are marked
        // [SerializeField], matching them to JSON names of the same spelling.
        return JsonUtility.FromJson<PacketList>(packet);
    }
    /// <summary>
    /// 배열 형식 쓰기
    /// </summary>
    /// <param name="packet" >배열 객체</param>
    /// <returns>JSON 원본</returns>
    public static string WriteList(PacketList packet)
    {
        // The true argument asks JsonUtility for indented, multi-line output.
        return JsonUtility.ToJson(packet, true);
    }

    /// <summary>
    /// Counts ReadMapData calls since the last ReadMap reset it, so nesting and recursion stop
    /// after 10,000 child maps in one packet.
    /// </summary>
    private static int loopCountA = 0;
    /// <summary>
    /// Counts WriteMapData calls since the last WriteMap reset it, with the same 10,000 cap.
    /// </summary>
    private static int loopCountB = 0;
    
    /// <summary>
    /// 맵 형식 읽기
    /// </summary>
    /// <param name="packet">JSON 원본</param>
    /// <returns></returns>
    public static PacketMap ReadMap(string packet)
    {
        loopCountA = 0;

        // Drops the first and last characters, which are taken to be the outer braces, so
        // {"id":"M","datas":[{"a":"1"}]} becomes "id":"M","datas":[{"a":"1"}]. Input shorter than
        // two characters makes Substring throw.
        packet = packet.Substring(1, packet.Length - 2);

        jsonReader = new StringReader(packet);

        //시퀸스 분리
        var builder = new StringBuilder();
        // Despite its name, this collects the data section: everything between the outermost [ and
        // ], without those two brackets.
        var messageIDBuilder = new StringBuilder();
        bool isMessageData = false;
        int bracketDepth = 0;
        
        int parsingCount = 0;
        
        //메시지 아이디 계산 변수
        bool isIDParsing = false;
        // idParse is 1 once the text "id:" has been read, so the characters that follow form the
        // id. The next comma then sets isIDParsing, which stops builder from growing.
        int idParse = 0;

        while (true)
        {
            // Guards against endless reading by giving up after 100,000 characters and keeping
            // whatever was parsed so far.
            if (parsingCount++ > 100_000)
            {
                Debug.Log("JsonManager Loop Error");
                break;
            }

            int intNextChar = jsonReader.Read();
            if (intNextChar == -1)
            {
                //EOF
                break;
            }

            char nextChar = System.Convert.ToChar(intNextChar);

            switch (nextChar)
            {
                // Only the first [ opens the data section without being copied. Deeper brackets
                // are copied and counted, so nested maps reach the second pass intact.
                case '[':
                    if (!isMessageData)
                    {
                        isMessageData = true;
                        bracketDepth++;
                    }
                    else
                    {
                        bracketDepth++;
                        messageIDBuilder.Append(nextChar);
                    }
                    break;
                case ']':
                    bracketDepth--;
                    // When the depth falls back to zero, the closing ] ends the data section and
                    // is not copied.
                    if (bracketDepth <= 0)
                    {
                        isMessageData = false;
                    }

                    if (isMessageData)
                    {
                        messageIDBuilder.Append(nextChar);
                    }
                    break;
                // Quotes outside the data section are dropped, so the header "id":"M" reaches
                // builder as id:M.
                case '"':
                    if (isMessageData)
                    {
                        messageIDBuilder.Append(nextChar);
                    }
                    break;
                default:
                    if (isMessageData)
                    {
                        messageIDBuilder.Append(nextChar);
                    }
                    else
                    {
                        // Handles data written before the id. For "datas":[...],"id":"M" the
                        // header characters build "datas:,id:". Before M is added, that text is
                        // cleared with idParse 0, so builder ends as M.
                        if (builder.ToString().Equals("datas:,id:"))
                        {
                            builder.Length = 0;
                            builder.Capacity = 0;
                            idParse = 0;
                        }

                        // Handles the id written first. For "id":"M","datas":[...] builder reads
                        // "id:" just before M. It is cleared and idParse is set to 1, M is
                        // appended, and the following comma freezes builder at M.
                        if (builder.ToString().Equals("id:"))
                        {
                            builder.Length = 0;
                            builder.Capacity = 0;
                            idParse = 1;
                        }

                        if (idParse == 1 && nextChar.Equals(','))
                        {
                            isIDParsing = true;
                        }

                        if (!isIDParsing)
                        {
                            builder.Append(nextChar);
                        }
                    }
                    break;
            }
        }

        packet = messageIDBuilder.ToString();

        jsonReader = new StringReader(packet);

        // At this point builder holds only the message id, which becomes the new map's ID().
        var packetMap = new PacketMap(builder.ToString());

        parsingCount = 0;
        var itemBuilder = new StringBuilder();
        string[] valueSet = new string[2];
        int valueIndex = 0;
        bool isIgnoreParsing = false;

        while (true)
        {
            if (parsingCount++ > 100_000)
            {
                Debug.Log("Json Manager Loop Error");
                break;
            }

            int intNextChar = jsonReader.Read();
            if (intNextChar == -1)
            {
                break;
            }
            char nextChar = System.Convert.ToChar(intNextChar);

            if (!isIgnoreParsing)
            {
                switch (nextChar)
                {
                    case '{':
                        break;
                    case '}':
                        // A prevToken of ] means the entry that just ended was a nested map, which
                        // PutMap has already stored, so no string pair is written for it.
                        if (!prevToken.Equals(']'))
                        {
                            if (string.IsNullOrEmpty(valueSet[1]))
                            {
                                valueSet[1] = string.Empty;
                            }

                            if (valueSet[0] != null)
                            {
                                packetMap.Put(valueSet[0], valueSet[1]);
                            }
                        }

                        valueIndex = 0;
                        valueSet[0] = string.Empty;
                        valueSet[1] = string.Empty;
                        prevToken = nextChar;
                        // The first top-level } ends the parse and returns the map; any characters
                        // after it are never read.
                        return packetMap;
                    case '[':
                        // The key read just before [ names the child map. ReadMapData advances the
                        // same shared reader up to the child's }, so parsing resumes right after
                        // it.
                        PacketMap.MapData data = packetMap.PutMap(valueSet[0]);
                        valueIndex = 0;
                        itemBuilder.Length = 0;
                        itemBuilder.Capacity = 0;
                        ReadMapData(data);
                        break;
                    case ']':
                        prevToken = nextChar;
                        // Skips the shared prevToken update at the bottom; ] is already stored, so
                        // a following , or } writes no pair.
                        continue;
                    case ',':
                        if (!prevToken.Equals(']'))
                        {
                            if (string.IsNullOrEmpty(valueSet[1]))
                            {
                                valueSet[1] = string.Empty;
                            }

                            packetMap.Put(valueSet[0], valueSet[1]);
                        }

                        valueIndex = 0;
                        valueSet[0] = string.Empty;
                        valueSet[1] = string.Empty;
                        break;
                    case '"':
                        // The opening quote of each string finds an empty itemBuilder and does
                        // nothing. The closing quote moves the text into valueSet[0] (key) and
                        // then valueSet[1] (value). An empty string "" stores nothing, so the
                        // value stays empty after the last reset.
                        if (!string.IsNullOrEmpty(itemBuilder.ToString()))
                        {
                            valueSet[valueIndex++] = itemBuilder.ToString();
                            itemBuilder.Length = 0;
                            itemBuilder.Capacity = 0;
                        }
                        break;
                    case ':':
                        break;
                    default:
                        itemBuilder.Append(nextChar);
                        // A value that begins with the ignore marker switches to raw mode, in
                        // which commas, colons, brackets and quotes are kept as text.
                        if (itemBuilder.ToString().Equals("&^ignore^&"))
                        {
                            itemBuilder.Length = 0;
                            itemBuilder.Capacity = 0;
                            isIgnoreParsing = true;
                        }
                        break;
                }

                prevToken = nextChar;
            }
            else
            {
                // In raw mode every character is kept. Each quote is checked to see whether it
                // closes the end marker.
                itemBuilder.Append(nextChar);
                if (nextChar.Equals('"'))
                {
                    string data = itemBuilder.ToString();
                    string lastString = string.Empty;
                    string end = "&^endignore^&";
                    if (data.Length > end.Length)
                    {
                        // Takes the 13 characters just before the final quote. For
                        // "&^ignore^&a,b&^endignore^&" the buffer is a,b&^endignore^&" (17
                        // characters), the check starts at index 17 - 13 - 1 = 3, it matches, and
                        // the stored value is a,b.
                        lastString = data.Substring(data.Length - end.Length - 1, end.Length);
                    }

                    if (lastString.Equals(end))
                    {
                        data = itemBuilder.ToString();
                        isIgnoreParsing = false;

                        itemBuilder.Length = 0;
                        itemBuilder.Capacity = 0;
                        itemBuilder.Append(data.Substring(0, data.Length - end.Length - 1));

                        if (!string.IsNullOrEmpty(itemBuilder.ToString()))
                        {
                            valueSet[valueIndex++] = itemBuilder.ToString();
                            itemBuilder.Length = 0;
                            itemBuilder.Capacity = 0;
                        }

                        isIgnoreParsing = false;
                    }
                }
            }
        }

        // Reached only when the data has no closing } or the loop guard stops it.
        return packetMap;
    }
    /// <summary>
    /// 맵 형식 쓰기
    /// </summary>
    /// <param name="packet" >맵 객체</param>
    /// <returns>JSON 원본</returns>
    public static string WriteMap(PacketMap packet)
    {
        loopCountB = 0;

        var jsonBuilder = new StringBuilder();

        // For a map with id M and entries a=1 and b=2, the finished text is
        // {"id":"M","datas":[{"a":"1","b":"2"}]}.
        jsonBuilder.Append("{\"id\":\"" + packet.ID() + "\",\"datas\":[{");

        int count = 0;
        foreach (var item in packet.Keys())
        {
            if (packet.GetData(item).isMap)
            {
                jsonBuilder.Append("\"" + item + "\":[{");
                var data = packet.GetMap(item);
                WriteMapData(data, jsonBuilder);
                // A comma is added after every entry except the last, counted against Size(). A
                // nested map closes with }] in either case.
                jsonBuilder.Append(count < packet.Size() - 1 ? "}]," : "}]");
            }
            else
            {
                jsonBuilder.Append("\"" + item + "\":\"");
                jsonBuilder.Append(packet.Get(item) + "\"");

                if (count < packet.Size() - 1)
                {
                    jsonBuilder.Append(",");
                }
            }
            count++;
        }

        jsonBuilder.Append("}]}");

        return jsonBuilder.ToString();
    }

    /// <summary>
    /// Shared by ReadMap and every ReadMapData level, so each recursive call consumes characters
    /// that its caller then never sees.
    /// </summary>
    private static StringReader jsonReader;

    /// <summary>
    /// Holds the last character handled. It is not reset between ReadMap calls, and it is compared
    /// with ] to tell when a nested map has just closed.
    /// </summary>
    private static char prevToken = ' ';

    private static void ReadMapData(PacketMap.MapData parent)
    {
        loopCountA++;

        // Past 10,000 child maps in one ReadMap, the call returns without reading anything,
        // leaving that child map empty.
        if (loopCountA > 10_000)
        {
            Debug.Log("Json Manager Loop Error A");
            return;
        }

        int parsingCount = 0;

        var itemBuilder = new StringBuilder();
        string[] valueSet = new string[2];
        int valueIndex = 0;
        bool isIgnoreParsing = false;

        while (true)
        {
            // Caps each nested map at 10,000 characters. It then stops reading and returns, and
            // the caller continues parsing from wherever the reader now stands.
            if (parsingCount++ > 10_000)
            {
                Debug.Log("Json Manager Loop Error");
                break;
            }

            int intNextChar = jsonReader.Read();
            if (intNextChar == -1)
            {
                // At the end of the text the method returns without writing any pending key and
                // value.
                return;
            }
            char nextChar = System.Convert.ToChar(intNextChar);

            if (!isIgnoreParsing)
            {
                switch (nextChar)
                {
                    case '{':
                        break;
                    // Same steps as the second pass in ReadMap, but the pairs go into parent and
                    // the method returns to its caller on } instead of returning a map.
                    case '}':
                        if (!prevToken.Equals(']'))
                        {
                            if (string.IsNullOrEmpty(valueSet[1]))
                            {
                                valueSet[1] = string.Empty;
                            }

                            if (valueSet[0] != null)
                            {
                                parent.Put(valueSet[0], valueSet[1]);
                            }
                        }

                        valueIndex = 0;
                        valueSet[0] = string.Empty;
                        valueSet[1] = string.Empty;
                        prevToken = nextChar;
                        return;
                    case '[':
                        PacketMap.MapData data = parent.PutMap(valueSet[0]);
                        valueIndex = 0;
                        itemBuilder.Length = 0;
                        itemBuilder.Capacity = 0;
                        ReadMapData(data);
                        break;
                    case ']':
                        prevToken = nextChar;
                        continue;
                    case ',':
                        if (!prevToken.Equals(']'))
                        {
                            if (string.IsNullOrEmpty(valueSet[1]))
                            {
                                valueSet[1] = string.Empty;
                            }

                            parent.Put(valueSet[0], valueSet[1]);
                        }

                        valueIndex = 0;
                        valueSet[0] = string.Empty;
                        valueSet[1] = string.Empty;
                        break;
                    case '"':
                        if (!string.IsNullOrEmpty(itemBuilder.ToString()))
                        {
                            valueSet[valueIndex++] = itemBuilder.ToString();
                            itemBuilder.Length = 0;
                            itemBuilder.Capacity = 0;
                        }
                        break;
                    case ':':
                        break;
                    default:
                        itemBuilder.Append(nextChar);
                        if (itemBuilder.ToString().Equals("&^ignore^&"))
                        {
                            itemBuilder.Length = 0;
                            itemBuilder.Capacity = 0;
                            isIgnoreParsing = true;
                        }
                        break;
                }

                prevToken = nextChar;
            }
            else
            {
                itemBuilder.Append(nextChar);
                if (nextChar.Equals('"'))
                {
                    string data = itemBuilder.ToString();
                    string lastString = string.Empty;
                    string end = "&^endignore^&";
                    if (data.Length > end.Length)
                    {
                        lastString = data.Substring(data.Length - end.Length - 1, end.Length);
                    }

                    if (lastString.Equals(end))
                    {
                        data = itemBuilder.ToString();
                        isIgnoreParsing = false;

                        itemBuilder.Length = 0;
                        itemBuilder.Capacity = 0;
                        itemBuilder.Append(data.Substring(0, data.Length - end.Length - 1));

                        if (!string.IsNullOrEmpty(itemBuilder.ToString()))
                        {
                            valueSet[valueIndex++] = itemBuilder.ToString();
                            itemBuilder.Length = 0;
                            itemBuilder.Capacity = 0;
                        }

                        isIgnoreParsing = false;
                    }
                }
            }
        }
    }

    private static bool WriteMapData(PacketMap.MapData data, StringBuilder jsonBuilder)
    {
        loopCountB++;

        // Past 10,000 calls it appends nothing for that child map and returns false. The caller
        // still writes the closing }] around it.
        if (loopCountB > 10_000)
        {
            Debug.Log("JsonManager Loop Error B");
            return false;
        }

        int count = 0;
        foreach (var item in data.Keys())
        {
            if (data.GetData(item).isMap)
            {
                jsonBuilder.Append("\"" + item + "\":[{");
                var childData = data.GetMap(item);
                WriteMapData(childData, jsonBuilder);
                jsonBuilder.Append(count < data.Size() - 1 ? "}]," : "}]");
                count++;
                continue;
            }
            // Keys and values are written without escaping, so ReadMap only reads back a value
            // holding quotes, commas, colons or brackets when it is wrapped in the ignore markers.
            jsonBuilder.Append("\"" + item + "\":\"" + data.Get(item) + "\"");

            if (count < data.Size() - 1)
            {
                jsonBuilder.Append(",");
            }

            count++;
        }

        return true;
    }
}

/// <summary>
/// 배열 형식 JSON 정보 전달 클래스
/// </summary>
[System.Serializable]
public class PacketList
{
    /// <summary>
    /// Private fields need [SerializeField] for JsonUtility to read and write them.
    /// </summary>
    [SerializeField]
    private string id;
    [SerializeField]
    private List<string> datas = new List<string>();

    /// <summary>
    /// 생성, ID 설정
    /// </summary>
    public PacketList(string id)
    {
        this.id = id;
    }

    /// <summary>
    /// 대상 ID 반환 (명령 종류)
    /// </summary>
    public string ID()
    {
        return id;
    }

    /// <summary>
    /// 객체의 수 반환
    /// </summary>
    public int Size()
    {
        return datas.Count;
    }

    /// <summary>
    /// 값을 반환
    /// </summary>
    /// <param name="index">해당 값의 인덱스</param>
    public string Get(int index)
    {
        // An index outside 0 to Size()-1 makes the List indexer throw ArgumentOutOfRangeException.
        return datas[index];
    }

    /// <summary>
    /// 값을 설정
    /// </summary>
    /// <param name="index">설정할 값의 인덱스</param>
    /// <param name="value">설정할 값</param>
    public void Set(int index, string value)
    {
        // Replaces an existing entry only; an index outside the list throws instead of growing it.
        datas[index] = value;
    }

    /// <summary>
    /// 값을 추가
    /// </summary>
    public void Add(string value)
    {
        datas.Add(value);
    }
}
