using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Parsed board data for one level: cell type grid, wall segments and the stored answer.
/// </summary>
public class BoardInfo
{
    public BoardInfo()
    {
    }

    /// <summary>
    /// 总列数
    /// </summary>
    public int TotalCol { get; private set; }

    /// <summary>
    /// 总行数
    /// </summary>
    public int TotalRow { get; private set; }
    /// <summary>
    /// 棋盘数组
    /// </summary>
    public int[,] Cells { get; private set; }
    /// <summary>
    /// 答案步骤
    /// </summary>
    public List<BoardMoveStep> AnswerSteps { get; private set; }

    /// <summary>
    /// 横条barrier
    /// </summary>
    /// <value>The h barriers.</value>
    private HashSet<Vector2Int> HBarriers { get; set; }
    /// <summary>
    /// 竖条barrier
    /// </summary>
    /// <value>The V barriers.</value>
    private HashSet<Vector2Int> VBarriers { get; set; }

    /// <summary>
    /// 指定位置是否有横barrier
    /// </summary>
    /// <returns><c>true</c>, if h barrier was hased, <c>false</c> otherwise.</returns>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    public bool HasHBarrier(int row, int col)
    {
        // The key is (row, col) packed into a Vector2Int, so x holds the row and y the column.
        return HBarriers.Contains(new Vector2Int(row, col));
    }

    /// <summary>
    /// 是否有竖barrier
    /// </summary>
    /// <returns><c>true</c>, if v barrier was hased, <c>false</c> otherwise.</returns>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    public bool HasVBarrier(int row, int col)
    {
        return VBarriers.Contains(new Vector2Int(row, col));
    }

    /// <summary>
    /// 解析答案
    /// </summary>
    /// <param name="answerString">Answer string.</param>
    public void ParseAnswer(string answerString)
    {
        // On a null or empty answer AnswerSteps is left as it was, which is null for a new
        // instance.
        if (string.IsNullOrEmpty(answerString))
        {
            return;
        }
        var steps = new List<BoardMoveStep>();
        foreach (var c in answerString)
        {
            // Any character other than '1' to '4' falls through and is stored as Up, so the step
            // count always equals the string length.
            var step = BoardMoveStep.Up;
            switch (c)
            {
                case '1':
                    step = BoardMoveStep.Up;
                    break;
                case '2':
                    step = BoardMoveStep.Down;
                    break;
                case '3':
                    step = BoardMoveStep.Left;
                    break;
                case '4':
                    step = BoardMoveStep.Right;
                    break;
            }
            steps.Add(step);
        }

        AnswerSteps = steps;
    }

    /// <summary>
    /// 构建棋盘
    /// </summary>
    /// <param name="cellArray">Cell array.</param>
    public void ParseCells(JSONArray cellArray)
    {
        // The column count is taken from the first row; a longer later row would index past
        // TotalCol and throw, a shorter one leaves zeros.
        TotalRow = cellArray.Count;
        TotalCol = cellArray[0].AsArray.Count;
        Cells = new int[TotalRow, TotalCol];
        for (int i = 0; i < cellArray.Count; i++)
        {
            JSONArray rowCells = cellArray[i].AsArray;
            for (int j = 0; j < rowCells.Count; j++)
            {
                int cellType = rowCells[j].AsInt;
                Cells[i, j] = cellType;
            }
        }
    }

    /// <summary>
    /// 构建横barrier
    /// </summary>
    /// <param name="barriers">Barriers.</param>
    public void ParseHBarriers(JSONArray barriers)
    {
        HBarriers = ParseBarriers(barriers);
    }

    /// <summary>
    /// 构建竖barrier
    /// </summary>
    /// <param name="barriers">Barriers.</param>
    public void ParseVBarriers(JSONArray barriers)
    {
        VBarriers = ParseBarriers(barriers);
    }

    /// <summary>
    /// 构建
    /// </summary>
    /// <returns>The barriers.</returns>
    /// <param name="barriers">Barriers.</param>
    private HashSet<Vector2Int> ParseBarriers(JSONArray barriers)
    {
        var set = new HashSet<Vector2Int>();
        // Each entry is expected to be a two-element [row, col] array; duplicate entries collapse
        // in the set.
        foreach (JSONArray barrier in barriers)
        {
            int row = (int)barrier[0];
            int col = (int)barrier[1];
            set.Add(new Vector2Int(row, col));
        }
        return set;
    }
}
