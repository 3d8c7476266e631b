using UnityEngine;

/// <summary>
/// One board cell: its type, the scene object drawn for it, and whether the player has covered it.
/// </summary>
public class GameBoardCell
{
    public GameBoardCell(int typeValue)
    {
        // No range check, so a value outside BoardCellType becomes an unnamed enum value and
        // matches none of the Is* tests.
        CellType = (BoardCellType)typeValue;
    }

    /// <summary>
    /// 格子的类型
    /// </summary>
    /// <value>The type of the cell.</value>
    public BoardCellType CellType { get; private set; }

    /// <summary>
    /// 格子对应的UI元素
    /// </summary>
    /// <value>The cell element.</value>
    public GameObject CellElement { get; set; }

    /// <summary>
    /// 是否走过
    /// </summary>
    /// <value><c>true</c> if this instance is passed by; otherwise, <c>false</c>.</value>
    public bool IsPassedBy { get; private set; }

    /// <summary>
    /// 清除CellElement元素，垃圾回收
    /// </summary>
    public void Destroy()
    {
        // The type is reset before the object is destroyed, so this cell reads as blank even when
        // it has no scene object.
        CellType = BoardCellType.Blank;
        if (CellElement != null)
        {
            GameObject.Destroy(CellElement);
            CellElement = null;
        }
    }

    /// <summary>
    /// 清除格子
    /// </summary>
    public void Clear()
    {
        // Unlike Destroy, this only drops the reference; the scene object stays alive and must be
        // destroyed elsewhere.
        CellType = BoardCellType.Blank;
        CellElement = null;
    }

    /// <summary>
    /// 是否是玩家的格子
    /// </summary>
    /// <returns><c>true</c> if this instance is player; otherwise, <c>false</c>.</returns>
    public bool IsPlayer()
    {
        return CellType == BoardCellType.Player;
    }

    /// <summary>
    /// 是否是障碍物的格子
    /// </summary>
    /// <returns><c>true</c> if this instance is obstacle; otherwise, <c>false</c>.</returns>
    public bool IsObstacle()
    {
        return CellType == BoardCellType.Obstacle;
    }
    /// <summary>
    /// 是否是左自动转向格子
    /// </summary>
    /// <returns><c>true</c> if is auto turn left; otherwise, <c>false</c>.</returns>
    public bool IsAutoTurnLeft()
    {
        return CellType == BoardCellType.Auto_Turn_Left;
    }

    /// <summary>
    /// 是否是右自动转向格子
    /// </summary>
    /// <returns><c>true</c> if is auto turn right; otherwise, <c>false</c>.</returns>
    public bool IsAutoTurnRight()
    {
        return CellType == BoardCellType.Auto_Turn_Right;
    }

    /// <summary>
    /// 是否是下自动转向格子
    /// </summary>
    /// <returns><c>true</c> if is auto turn down; otherwise, <c>false</c>.</returns>
    public bool IsAutoTurnDown()
    {
        return CellType == BoardCellType.Auto_Turn_Down;
    }
    /// <summary>
    /// 是否是上自动转向格子
    /// </summary>
    /// <returns><c>true</c> if is auto turn up; otherwise, <c>false</c>.</returns>
    public bool IsAutoTurnUp()
    {
        return CellType == BoardCellType.Auto_Turn_Up;
    }

    /// <summary>
    /// 是否是横向单行道
    /// </summary>
    /// <returns><c>true</c> if this instance is one way h; otherwise, <c>false</c>.</returns>
    public bool IsOneWayH()
    {
        return CellType == BoardCellType.One_Way_H;
    }

    /// <summary>
    /// 是否是竖向单行道
    /// </summary>
    /// <returns><c>true</c> if this instance is one way v; otherwise, <c>false</c>.</returns>
    public bool IsOneWayV()
    {
        return CellType == BoardCellType.One_Way_V;
    }

    /// <summary>
    /// 是否是传送门
    /// </summary>
    /// <returns><c>true</c> if is portal; otherwise, <c>false</c>.</returns>
    public bool IsPortal()
    {
        return CellType == BoardCellType.Portal;
    }

    /// <summary>
    /// 是否是目标点
    /// </summary>
    /// <returns><c>true</c> if is target; otherwise, <c>false</c>.</returns>
    public bool IsTarget()
    {
        return CellType == BoardCellType.Target;
    }

    /// <summary>
    /// 标记走过
    /// </summary>
    /// <param name="isMark">If set to <c>true</c> is mark.</param>
    public void MarkPassedBy(bool isMark)
    {
        // Passing false unmarks the cell, which lets an undo reverse a covered cell.
        IsPassedBy = isMark;
    }

    /// <summary>
    /// 是否可标记
    /// </summary>
    /// <returns><c>true</c> if can markable; otherwise, <c>false</c>.</returns>
    public bool canMarkable()
    {
        // Only blank cells and one-way lanes count as markable; the player, obstacles, portals,
        // auto-turn cells and the target never do.
        return CellType == BoardCellType.Blank ||
            CellType == BoardCellType.One_Way_H ||
            CellType == BoardCellType.One_Way_V;
    }
}
