/*
 * Keeps a local cache of owned DLC images, keyed by virtual good key and saved as JSON in dlc.dat
 * under the persistent data path. Awake loads that file, or starts empty, and then starts a
 * coroutine. The coroutine waits for the Store's virtual goods info, asks the server for the
 * player's goods and rebuilds the cache from the keys that start with "DLC_". It downloads each
 * image and saves the file again as each one arrives. Add writes to the same cache and file, and
 * GetSprite and GetOwnedCounters turn cached PNG bytes back into sprites.
 */
using GameSparks.Api.Requests;
using GameSparks.Core;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
    public class DLCManager : MonoBehaviour
    {
        public static DLCManager instance;
        /// <summary>
        /// local ownership db cache
        /// </summary>
        private Dictionary<string, ImageInfo> dlc;

        [SerializeField]
        private Image image;

        void Awake()
        {
            if (instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }
            else
            {
                instance = this;
                DontDestroyOnLoad(this);
            }

            string text = string.Empty;
            // The same file is read here and rewritten by Add and by each cloud download.
            string path = Path.Combine(Application.persistentDataPath, "dlc.dat");

            if (File.Exists(path))
            {
                text = File.ReadAllText(path);
                Debug.Log(path);
            }

            dlc = JsonMapper.ToObject<Dictionary<string, ImageInfo>>(text);

            // Falls back to an empty cache when nothing was mapped, so Add, GetSprite and
            // GetOwnedCounters never meet a null dictionary.
            if(dlc == null)
            {
                dlc = new Dictionary<string, ImageInfo>();
            }

            StartCoroutine(GetCloudDLCList());

        }

        IEnumerator GetCloudDLCList()
        {
            Debug.Log("Start get dlc from cloud.");
            // Polls every 0.1 s until store info loads; after the first 20 s of polling, and then
            // after each further 10 s, it adds an extra 10 s wait.
            float timeOut = Time.time + 20;
            while (Store.hasVirtualGoodsInfos == false)
            {
                yield return Yield.GetWaitForSeconds(0.1f);
                if (Time.time >= timeOut)
                {
                    yield return Yield.GetWaitForSeconds(10);
                    timeOut = Time.time + 10;
                }
            }

            // Runs only once the store info is loaded, because each owned key is looked up through
            // Store.GetVirtualGoodInfo below.
            new LogEventRequest_GET_PLAYER_VGOODS().Send(response =>
            {
                if (!response.HasErrors)
                {
                    GSData data = response.ScriptData.GetGSData("vgoods");

                    if (data != null)
                    {

                        // The cloud list replaces the cache outright. Entries come back one at a
                        // time as their images finish downloading, and GetSprite returns null for
                        // them until then.
                        dlc = new Dictionary<string, ImageInfo>();

                        foreach (var item in data.BaseData)
                        {
                        
                            if (item.Key.StartsWith("DLC_"))
                            {
                                DLCManager script = this;
                                ImageManager.GetDownloadableImage(Store.GetVirtualGoodInfo(item.Key).virtualGood.ShortCode, (Sprite spr)=>{
                                    script.dlc[item.Key] = new ImageInfo(spr.texture);
                                    // The whole dictionary is saved after each image, so dlc.dat
                                    // holds whatever has arrived so far.
                                    File.WriteAllText(Path.Combine(Application.persistentDataPath, "dlc.dat"), JsonMapper.ToJson(script.dlc));
                                });
                            }
                        }
                        Debug.Log("Got dlc from cloud.");
                    }
                }
            });
        }

        public void Add(string shortCode, Texture2D tex)
        {
            // An existing entry is kept, not overwritten, but the file is saved either way.
            if (dlc.ContainsKey(shortCode) == false)
            {
                dlc.Add(shortCode, new ImageInfo(tex));
            }

            File.WriteAllText(Path.Combine(Application.persistentDataPath, "dlc.dat"), JsonMapper.ToJson(dlc));

        }

        public Sprite GetSprite(string shortCode)
        {

            ImageInfo info;
            if(dlc.TryGetValue(shortCode, out info) == false)
            {
                return null;
            }

            // Each call builds a new texture and sprite. LoadImage resizes the texture to the
            // stored PNG's own size, and the sprite pivot is its centre.
            Texture2D tex = new Texture2D(info.width, info.height);
            tex.LoadImage(info.bytes);
            return Sprite.Create(tex, new Rect(Vector2.zero, new Vector2(info.width, info.height)), new Vector2(0.5f, 0.5f));
        }

        public List<Sprite> GetOwnedCounters()
        {
            List<Sprite> sprites = new List<Sprite>();
            foreach(var item in dlc.Keys)
            {
                if(item.StartsWith("DLC_COUNTER"))
                {
                    // Inserting at the front returns the counters in the reverse of the
                    // dictionary's key order.
                    sprites.Insert(0, GetSprite(item));
                }
            }

            return sprites;
        }

        [System.Serializable]
        public class ImageInfo
        {
            public int width;
            public int height;
            public byte[] bytes;

            /// <summary>
            /// JsonMapper creates instances through this constructor when it reads dlc.dat.
            /// </summary>
            public ImageInfo()
            {

            }

            /// <summary>
            /// Stores the texture as PNG bytes along with its size, which is the form written to
            /// dlc.dat.
            /// </summary>
            public ImageInfo(Texture2D tex)
            {
                width = tex.width;
                height = tex.height;
                bytes = tex.EncodeToPNG();
            }
        }
    }
}
