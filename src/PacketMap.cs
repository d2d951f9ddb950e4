/*
 * Builds and reads a tree of string-keyed values for packets. Leaves are Data holding one string,
 * branches are MapData holding their own key table, and the top-level PacketMap carries an id plus
 * the root table. Writers call Put for a value or PutMap to get a fresh child map to fill. Readers
 * use Get, GetMap or GetData, which return null for an absent key. Example: PutMap("pos").Put("x",
 * "3") followed by GetMap("pos").Get("x") gives "3".
 */
using UnityEngine;
using System.Collections.Generic;

public class PacketMap
{
    private string id;
    private Dictionary<string, Data> datas;

    public PacketMap(string id)
    {
        this.id = id;
        datas = new Dictionary<string, Data>();
    }

    public string ID() { return this.id; }
    public int Size() { return this.datas.Count; }
    public Dictionary<string, Data>.KeyCollection Keys() { return datas.Keys; }

    //data
    public Data GetData(string key)
    {
        if (datas.ContainsKey(key) == false)
        {
            return null;
        }
        return datas[key];
    }

    public string Get(string key)
    {
        if (datas.ContainsKey(key) == false)
        {
            return null;
        }
        // For a key that holds a MapData this returns null, because a map node never receives a
        // string.
        return datas[key].Get();
    }

    public MapData GetMap(string key)
    {
        if (datas.ContainsKey(key) == false)
        {
            return null;
        }
        // The cast throws InvalidCastException if the key holds a plain Data leaf; check isMap
        // first when unsure.
        return (MapData) datas[key];
    }

    public void Put(string key, string value)
    {
        Data data = new Data();
        data.Put(value);

        // Dictionary.Add throws ArgumentException on a duplicate key, so each key can be written
        // only once.
        datas.Add(key, data);
    }

    public MapData PutMap(string key)
    {
        datas.Add(key, new MapData());

        // Returns the new child so the caller can fill it in place.
        return GetMap(key);
    }

    public bool ContainKey(string key) { return datas.ContainsKey(key); }

    #region class: Data, MapData
    //---------------------------------
    // Data
    //---------------------------------
    public class Data
    {
        /// <summary>
        /// True only for MapData nodes, where the constructor sets it; it lets a reader tell
        /// branches from leaves before casting.
        /// </summary>
        public bool isMap;
        [SerializeField]
        private string strValue;

        public Data() {}

        public void Put(string value)
        {
            this.strValue = value;
        }

        public string Get() { return this.strValue; }
    }

    //---------------------------------
    // MapData
    public class MapData : Data
    {
        private Dictionary<string, Data> datas;

        public MapData()
        {
            this.isMap = true;
            this.datas = new Dictionary<string, Data>();
        }

        public int Size() { return this.datas.Count; }
        public Dictionary<string, Data>.KeyCollection Keys() { return this.datas.Keys; }

        //data
        public Data GetData(string key)
        {
            if (this.datas.ContainsKey(key) == false)
            {
                return null;
            }
            return this.datas[key];
        }

        public string Get(string key)
        {
            if (this.datas.ContainsKey(key) == false)
            {
                return null;
            }
            return this.datas[key].Get();
        }

        public MapData GetMap(string key)
        {
            if (this.datas.ContainsKey(key) == false)
            {
                return null;
            }
            return (MapData)this.datas[key];
        }

        public void Put(string key, string value)
        {
            Data data = new Data();
            data.Put(value);

            this.datas.Add(key, data);
        }

        public MapData PutMap(string key)
        {
            this.datas.Add(key, new MapData());

            return GetMap(key);
        }

        public bool ContainKey(string key) { return this.datas.ContainsKey(key); }
    }
    #endregion
}
