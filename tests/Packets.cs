/// <summary>
/// The server's commands of the design notes, as the server stand-in would relay them.
/// </summary>
public static class Packets
{
    /// <summary>
    /// Player has id "0" and starts at the origin, which matches the userID "0" and player id "0"
    /// that the other tests expect.
    /// </summary>
    public const string Player = """{"id":"CreateObject","datas":[{"id":"0","type":"Actor","tag":"Player","name":"Player","x":"0","y":"0","width":"1","height":"1","hp":"100","hpMax":"100"}]}""";
    public const string Monster = """{"id":"CreateObject","datas":[{"id":"1","type":"Actor","tag":"","name":"Monster","x":"3","y":"0","width":"1","height":"1","hp":"30","hpMax":"30"}]}""";
    /// <summary>
    /// Makes actor 0, the player, follow actor 1, the monster, at a distance of 1.
    /// </summary>
    public const string Follow = """{"id":"Follow","datas":[{"actorID":"0","targetID":"1","distanceToTarget":"1"}]}""";
    /// <summary>
    /// Every nested map is an array of one object. The shop list holds one item, the bag and
    /// quickslots hold a Potion with count 2, and each chat message is wrapped in the ignore
    /// markers.
    /// </summary>
    public const string UpdatePlayerUIs = """{"id":"UpdatePlayerUIs","datas":[{"preview":[{"bagLimit":"10","quickslotLimit":"8","itemListCount":"1"}],"characterInfo":[{"lv":"3","exp":"5","expMax":"20"}],"resource":[{"gold":"120"}],"bag":[{"item_0":[{"name":"Potion","count":"2","cost":"10"}]}],"quickslots":[{"item_0":[{"name":"Potion","count":"2","cost":"10"}]}],"skills":[{"skill_0":[{"name":"Fireball"}]}],"itemList":[{"item_0":[{"name":"Sword","count":"1","cost":"50"}]}],"chattingLog":[{"log_0":[{"kind":"All","sender":"amy","message":"&^ignore^&hi, all&^endignore^&"}],"log_1":[{"kind":"Party","sender":"bob","message":"&^ignore^&on my way&^endignore^&"}]}]}]}""";

    public static string Stone(int id, float x, float y)
    {
        // Builds a Stone with width 2 and height 0.5 at the given id and position.
        return "{\"id\":\"CreateObject\",\"datas\":[{\"id\":\"" + id + "\",\"type\":\"None\",\"tag\":\"\",\"name\":\"Stone\",\"x\":\"" + x + "\",\"y\":\"" + y + "\",\"width\":\"2\",\"height\":\"0.5\"}]}";
    }

    /// <summary>
    /// A command with plain values, given as key, value, key, value…
    /// </summary>
    public static string Command(string id, params string[] keysAndValues)
    {
        var map = new PacketMap(id);
        // keysAndValues must have an even length; with an odd length the read of i + 1 runs past
        // the end and throws IndexOutOfRangeException.
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            map.Put(keysAndValues[i], keysAndValues[i + 1]);
        }
        // Tests compare whole strings, so keys must be given in the same order the game writes
        // them.
        return JsonManager.WriteMap(map);
    }
}
