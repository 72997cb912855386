/*
 * Writes any JsonUtility-serializable object as pretty-printed JSON to a named file under
 * PersistanceManager.directory, and reads it back. The text can optionally pass through
 * ObscuredString.EncryptDecrypt with a caller key. The same call encodes on save and decodes on
 * load, so Load must get the key that Save used.
 */
using UnityEngine;
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game
{
    public class DataSaver
    {
        /// <summary>
        /// Private constructor, so the class is used only through its static methods.
        /// </summary>
        private DataSaver() { }

        public static void Save<DATA>(DATA data, string file, string encrypt = null)
        {
            const bool isPrettyPrint = true;

            var json = JsonUtility.ToJson(data, isPrettyPrint);

            string result;
            // Only a null key leaves the JSON as plain text.
            if (encrypt == null)
            {
                result = json;
            }
            else
            {
                result = ObscuredString.EncryptDecrypt(json, encrypt);
            }

            string path = Path.Combine(PersistanceManager.directory, file);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.WriteAllText(path, result);
        }

        public static DATA Load<DATA>(string file, string encrypt = null)
        {
            string path = Path.Combine(PersistanceManager.directory, file);
            if (File.Exists(path))
            {
                string readed = File.ReadAllText(path);

                string result;
                if (encrypt == null)
                {
                    result = readed;
                }
                else
                {
                    result = ObscuredString.EncryptDecrypt(readed, encrypt);
                }
                // A missing file, or text that fails to parse (for example text decoded with a
                // different key), yields default(DATA), which is null for classes, so callers must
                // substitute a fresh object.
                try
                {
                    var loadedData = JsonUtility.FromJson<DATA>(result);
                    return loadedData;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Log.Error("Failed to read save file");
                    return default(DATA);
                }
            }
            else
            {
                return default(DATA);
            }
        }
    }
}
