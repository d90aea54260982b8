/// <summary>
/// Sends custom events to Unity Analytics, with one static method per event, and each method builds
/// a new parameter dictionary. The three game events share the game mode's runtime class name, the
/// opponent's name and its difficulty as a string. The game-over event also sends the winner's enum
/// name, and the purchase event sends only the pack name.
/// </summary>
public class AnalyticsManager {
    public static bool sendEvents = true;

    public static void SendGameStartedEvent(Connect4.GameMode gameMode, Connect4.AIOpponent opponent) {
        string eventName = "GameStarted";
        var dict = new System.Collections.Generic.Dictionary<string, object>();
        // GetType gives the concrete subclass, such as TimedGameMode, not the declared GameMode.
        dict.Add("gameMode", gameMode.GetType().Name);
        dict.Add("opponentName", opponent.name);
        dict.Add("difficulty", opponent.gameModeDifficulty.ToString());

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
    }

    public static void SendGameAbandonedEvent(Connect4.GameMode gameMode, Connect4.AIOpponent opponent) {
        string eventName = "GameAbandoned";
        var dict = new System.Collections.Generic.Dictionary<string, object>();
        dict.Add("gameMode", gameMode.GetType().Name);
        dict.Add("opponentName", opponent.name);
        dict.Add("difficulty", opponent.gameModeDifficulty.ToString());

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
    }

    public static void SendGameOverEvent(Connect4.GameMode gameMode, Connect4.AIOpponent opponent, Connect4.GameStatus winner) {
        string eventName = "GameOver";
        var dict = new System.Collections.Generic.Dictionary<string, object>();
        dict.Add("gameMode", gameMode.GetType().Name);
        dict.Add("opponentName", opponent.name);
        dict.Add("difficulty", opponent.gameModeDifficulty.ToString());
        dict.Add("winner", winner.ToString());

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
    }

    public static void SendTokensPurchased(string packName) {
        string eventName = "Tokens Purchased";
        var dict = new System.Collections.Generic.Dictionary<string, object>();
        dict.Add("packName", packName);

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
    }
}
