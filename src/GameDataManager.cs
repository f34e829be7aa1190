/// <summary>
/// Keeps the top score in saved data, 0 until first written.
/// </summary>
public class GameDataManager {
    const string PP_TOP_SCORE = "top_score";

    public static int TopScore {
        get { return GameDataBridge.GetInt (PP_TOP_SCORE, 0); }
        set { GameDataBridge.SetInt (PP_TOP_SCORE, value); }
    }
}
