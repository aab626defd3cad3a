/*
 * Holds one mini-game's record, built from table data: a fixed id and active flag, a translated
 * name and description looked up by keys built from the id, and a high score that only ever rises.
 * Only the high score is saved, under the game's id.
 */
using UnityEngine;

public class MiniGameInfo : ISave {
    public readonly string id;
    public int highScore { get; private set; }
    public readonly bool isActived;

    public string name => Translator.GetText($"minigame_{id}");
    public string content => Translator.GetText($"minigame_{id}_content");

    public MiniGameInfo(MiniGame.MiniGameData data) {
        id = data.id;
        isActived = data.isActived;
    }

    public void NewScore(int score) {
        highScore = Mathf.Max(highScore, score);
    }

    #region save
    public string GetIdentifier() {
        return id;
    }

    public JSONObject ToSaveData() {
        var json = new JSONObject();

        json["highScore"] = new JSONObject(highScore);

        return json;
    }

    public void FromSaveData(JSONObject json) {
        highScore = json["highScore"].i;
    }
    #endregion

}
