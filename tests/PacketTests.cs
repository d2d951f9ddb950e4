/*
 * Checks the packet text format in both directions: PacketMap values, including long text, wrapped
 * text and nested maps, survive JsonManager.WriteMap and ReadMap, and a PacketList survives
 * WriteList and ReadList. The nested map case checks that a key following a nested map is still
 * read back at the right level.
 */
using Xunit;

/// <summary>
/// The text format of the packets: maps through WriteMap and ReadMap, lists through JsonUtility.
/// </summary>
public class PacketTests
{
    [Fact]
    public void MapKeepsLongValuesNestedMapsWithTheirCommasAndWrappedText()
    {
        var map = new PacketMap("UpdatePlayerUIs");
        map.Put("userID", "0");
        map.Put("note", new string('n', 1000));
        // Text between the &^ignore^& and &^endignore^& markers may hold quotes, commas, brackets
        // and braces; reading returns it without the markers.
        map.Put("message", "&^ignore^&say \"hi\", [all] {now}&^endignore^&");
        var bag = map.PutMap("bag");
        bag.PutMap("item_0").Put("name", "Potion");
        var sword = bag.PutMap("item_1");
        sword.Put("name", "Sword");
        sword.Put("count", "1");
        bag.Put("size", "2");
        map.Put("kind", "All");

        var written = JsonManager.WriteMap(map);
        // A nested map is written as an array of one object, so its close "}]" must be followed by
        // a comma before the next key at the outer level.
        Assert.Contains("}],\"size\"", written);
        Assert.Contains("}],\"kind\"", written);
        var read = JsonManager.ReadMap(written);

        Assert.Equal("UpdatePlayerUIs", read.ID());
        Assert.Equal("0", read.Get("userID"));
        // A 1000-character value must come back whole.
        Assert.Equal(1000, read.Get("note").Length);
        Assert.Equal("say \"hi\", [all] {now}", read.Get("message"));
        Assert.Equal("Potion", read.GetMap("bag").GetMap("item_0").Get("name"));
        Assert.Equal("Sword", read.GetMap("bag").GetMap("item_1").Get("name"));
        Assert.Equal("1", read.GetMap("bag").GetMap("item_1").Get("count"));
        Assert.Equal("2", read.GetMap("bag").Get("size"));
        Assert.Equal("All", read.Get("kind"));
    }

    [Fact]
    public void ReadMapTakesTheIdWhereverItStands()
    {
        // The id comes after datas here, and ReadMap still finds it.
        var read = JsonManager.ReadMap("{\"datas\":[{\"objID\":\"1\"}],\"id\":\"DestroyObject\"}");

        Assert.Equal("DestroyObject", read.ID());
        Assert.Equal("1", read.Get("objID"));
    }

    [Fact]
    public void ListSurvivesWriteAndRead()
    {
        var list = new PacketList("Names");
        list.Add("amy");
        list.Add("bob");

        var read = JsonManager.ReadList(JsonManager.WriteList(list));

        Assert.Equal("Names", read.ID());
        // Size counts the added items, and Get takes a zero-based index.
        Assert.Equal(2, read.Size());
        Assert.Equal("bob", read.Get(1));
    }
}
