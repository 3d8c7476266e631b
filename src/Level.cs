/*
 * Parses a level's JSON text in the constructor into an id and a BoardInfo that holds the cells,
 * the horizontal and vertical barrier sets, and the answer steps.
 */
using SimpleJSON;

public class Level
{
    JSONNode rootNode;

    public Level(string configJson)
    {
        this.rootNode = JSON.Parse(configJson);
        LevelID = rootNode["id"].AsInt;
        JSONArray rootCells = rootNode["board"].AsArray;
        JSONArray hBarrier = rootNode["h_barriers"].AsArray;
        JSONArray vBarrier = rootNode["v_barriers"].AsArray;
        string answer = rootNode["answer"];
        // If the answer string is null or empty, ParseAnswer returns at once and Board.AnswerSteps
        // stays null.
        BoardInfo boardInfo = new BoardInfo();
        boardInfo.ParseCells(rootCells);
        boardInfo.ParseHBarriers(hBarrier);
        boardInfo.ParseVBarriers(vBarrier);
        boardInfo.ParseAnswer(answer);
        Board = boardInfo;
    }

    /// <summary>
    /// 关卡id
    /// </summary>
    public int LevelID { get; private set; }
    /// <summary>
    /// 盘面信息
    /// </summary>
    public BoardInfo Board
    {
        get;
        private set;
    }
}
