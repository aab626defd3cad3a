/*
 * Stores the player and quest JSON records with ES2 under tags in "data.txt", optionally encrypted
 * through the key string. The player record is wrapped with the current format version. On load it
 * is unwrapped and migrated step by step up to that version. Every path reads fields from the
 * singleton instance, so it must exist before any of these static calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class FileManager : AdvSingletonComponent<FileManager>
{
    /// <summary>
    /// Current save format version. It is written into each player record and compared on load;
    /// ConvertData has migration steps for versions 1 through 9.
    /// </summary>
    [SerializeField] int version;

    [SerializeField] bool useEncrypt = true;
    /// <summary>
    /// Added to the ES2 key as a password only when useEncrypt is set.
    /// </summary>
    [Sirenix.OdinInspector.ShowIf("useEncrypt", true), SerializeField] string pw;

    const string PLAYER_PATH = "Data";

    const string QUEST_PATH = "QUEST";

    /// <summary>
    /// This is true once the player record is in the file; the quest record alone does not count.
    /// </summary>
    static public bool ExistData()
    {
        // Builds the tag path directly rather than through GetId, so no encryption parameters are
        // added to the key.
        return ES2.Exists("data.txt?tag=" + PLAYER_PATH);
    }

    static public void SaveData(string id, JSONObject json)
    {
        // Serializes the JSON to a string and stores it under the key from GetId, replacing any
        // earlier value under that tag.
        ES2.Save(json.ToString(), GetId(id));
    }

    static public void SavePlayerData(JSONObject json)
    {
        JSONObject backup = null;
        // LoadPlayerData also migrates the backup, so a restored record is already in the current
        // format and is correctly stamped with instance.version.
        if (ExistData())
        {
            backup = LoadPlayerData();
        }
        try
        {
            JSONObject data = new JSONObject();
            // Envelope shape is {"data": payload, "version": n}, which LoadPlayerData unpacks.
            data["data"] = json;
            data["version"] = new JSONObject(instance.version);
            SaveData(PLAYER_PATH, data);
        }
        catch (System.Exception ex)
        {
            // Writes the previous record back (once, no retry) before rethrowing, so a failed save
            // does not leave the new record half-written.
            if (backup != null)
            {
                JSONObject old = new JSONObject();
                old["data"] = backup;
                old["version"] = new JSONObject(instance.version);
                SaveData(PLAYER_PATH, old);
            }
            throw ex;
        }
    }

    static public void SaveQuestData(JSONObject json)
    {
        SaveData(QUEST_PATH, json);
    }

    static public JSONObject LoadData(string id)
    {
        // Parses the stored string back into a JSONObject; the key is rebuilt with GetId, so the
        // encryption settings must match those used when saving.
        return new JSONObject(ES2.Load<string>(GetId(id)), -2, false, false);
    }

    static public JSONObject LoadPlayerData()
    {
        var data = LoadData(PLAYER_PATH);

        var realData = data["data"];

        // The version is stored as a JSON number and read back through its long value.
        var version = (int)data["version"].lng;

        if (instance.version != version)
        {
            // ConvertData changes realData in place, so the returned payload is already migrated.
            // Nothing is written back here; the upgraded form is only persisted by the next
            // SavePlayerData.
            ConvertData(realData, version, instance.version);
        }

        return realData;
    }

    static public int GetVersion()
    {
        return instance.version;
    }

    static JSONObject ConvertData(JSONObject srcData, int srcVersion, int dstVersion)
    {
        // Runs one step per version, starting at the saved one. For example, saved 7 with current
        // 10 runs cases 7, 8 and 9. A version without a case only increments.
        while (srcVersion != dstVersion)
        {
            switch (srcVersion)
            {
                case 1:
                    {
                        var champions = srcData["champion"].list;
                        foreach (var champion in champions)
                        {
                            // Every champion gets a "high score" field starting at 0.
                            champion["high score"] = new JSONObject(0);
                        }
                    }
                    break;

                case 2:
                    {
                        var id = SystemInfo.deviceUniqueIdentifier;
                        // The record's "id" becomes this device's unique identifier.
                        srcData["id"] = JSONObject.StringObject(id);
                    }
                    break;

                case 3:
                    {
                        srcData["elapsed time"] = new JSONObject(0);
                    }
                    break;

                case 4:
                    {
                        // Both ad timestamps are set to the time of migration.
                        var time = System.DateTime.Now.ToBinary();
                        srcData["can ad gold time"] = new JSONObject(time);
                        srcData["can ad gem time"] = new JSONObject(time);
                    }
                    break;

                case 5:
                    {
                        // Reads the separate quest record, so that record must exist for this step
                        // to succeed. Its single quest id and progress become the only main-quest
                        // entry, and the cleared list starts empty.
                        var quest = LoadData(QUEST_PATH);
                        JSONObject parentData = new JSONObject();
                        var arr = new JSONObject();
                        var id = quest["quest id"].lng.ToString();
                        var currentProgress = (int)quest["save data"]["currentProgress"].lng;

                        var save = new JSONObject();
                        save["id"] = JSONObject.StringObject(id);
                        save["progress"] = new JSONObject(currentProgress);
                        arr.Add(save);
                        parentData["main quests"] = arr;

                        parentData["cleared quests"] = JSONObject.arr;

                        srcData["quest"] = parentData;
                    }
                    break;

                case 6:
                    {
                        // Fills "mini game" with the save data of a newly constructed
                        // Player_MiniGame.
                        srcData["mini game"] = new Player_MiniGame().ToSaveData();
                    }
                    break;

                case 7:
                    {
                        // Applies only when the third champion's tier is above 0 and no main
                        // quests exist. It then sets quests 401–404 at progress 0 and marks the
                        // listed 1xx–3xx ids as cleared.
                        if (0 < srcData["champion"].list[2]["tier"].i && srcData["quest"]["main quests"].IsNull)
                        {
                            var mainQuestIds = new List<string>()
                            {
                                "401",
                                "402",
                                "403",
                                "404",
                            };

                            JSONObject mainQuests = new JSONObject();
                            foreach (var id in mainQuestIds)
                            {
                                var save = new JSONObject();
                                save["id"] = JSONObject.StringObject(id);
                                save["progress"] = new JSONObject(0);
                                mainQuests.Add(save);
                            }
                            srcData["quest"]["main quests"] = mainQuests;

                            var clearedIds = new List<string>()
                            {
                                "101","102","103","104","105","106","107","108","109","110","111","112",
                                "201","202","203","204","205","206","207","208","209","210","211",
                                "212","213","214","215","216","217","218","219",
                                "301","302","303","304","305","306","307","308","309","310","311",
                                "312","313","314","315","316","317","318","319","320",
                                "321","322","323","324","325","326","327","328","329","330","331",
                                "332","333","334","335",
                            };
                            foreach (var id in clearedIds)
                            {
                                // Appends to the cleared list created in step 5.
                                srcData["quest"]["cleared quests"].Add(id);
                            }
                        }
                    }
                    break;

                case 8:
                    {
                        // When the first main-quest entry is the single string "401402403404", the
                        // list is replaced with four separate entries at progress 0.
                        if (srcData["quest"]["main quests"].list[0].str == "401402403404")
                        {
                            var mainQuestIds = new List<string>()
                            {
                                "401",
                                "402",
                                "403",
                                "404",
                            };

                            JSONObject mainQuests = new JSONObject();
                            foreach (var id in mainQuestIds)
                            {
                                var save = new JSONObject();
                                save["id"] = JSONObject.StringObject(id);
                                save["progress"] = new JSONObject(0);
                                mainQuests.Add(save);
                            }
                            srcData["quest"]["main quests"] = mainQuests;
                        }
                    }
                    break;

                case 9:
                    {
                        // Same repair as step 7, but without the champion tier condition.
                        if (srcData["quest"]["main quests"].IsNull)
                        {
                            var mainQuestIds = new List<string>()
                            {
                                "401",
                                "402",
                                "403",
                                "404",
                            };

                            JSONObject mainQuests = new JSONObject();
                            foreach (var id in mainQuestIds)
                            {
                                var save = new JSONObject();
                                save["id"] = JSONObject.StringObject(id);
                                save["progress"] = new JSONObject(0);
                                mainQuests.Add(save);
                            }
                            srcData["quest"]["main quests"] = mainQuests;

                            var clearedIds = new List<string>()
                            {
                                "101","102","103","104","105","106","107","108","109","110","111","112",
                                "201","202","203","204","205","206","207","208","209","210","211",
                                "212","213","214","215","216","217","218","219",
                                "301","302","303","304","305","306","307","308","309","310","311",
                                "312","313","314","315","316","317","318","319","320",
                                "321","322","323","324","325","326","327","328","329","330","331",
                                "332","333","334","335",
                            };
                            foreach (var id in clearedIds)
                            {
                                srcData["quest"]["cleared quests"].Add(id);
                            }
                        }
                        // Every record passing through this step gets a coupon object with an
                        // empty "used" array.
                        srcData["coupon"] = new JSONObject();
                        srcData["coupon"]["used"] = JSONObject.arr;
                        // A record with exactly this id gets 1000 added to its gem count.
                        if (srcData["id"].str == "0123456789abcdef0123456789abcdef")
                        {
                            srcData["gem"] = new JSONObject(srcData["gem"].i + 1000);
                        }
                    }
                    break;
            }

            // The increment comes after the step, so each step upgrades data from version n to
            // n+1.
            ++srcVersion;
        }

        return srcData;
    }

    static string GetId(string path)
    {
        string id = "data.txt?tag=" + path;

        if (instance.useEncrypt)
        {
            // For example, "QUEST" with encryption gives
            // "data.txt?tag=QUEST&encrypt=true&password=" followed by pw.
            id += "&encrypt=true&password=" + instance.pw;
        }
        return id;
    }
}
