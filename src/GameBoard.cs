/*
 * Runs one sliding-tile puzzle level: PrepareBoard copies a BoardInfo grid into working cells,
 * spawns a sprite for each cell under containerTransform and wires swipe callbacks, after which
 * swipes in the Ready state become MovingActions in a queue. Each action slides the player until a
 * cell stops it, and the tween's completion either chains an auto-turn or portal action or checks
 * for a win. Cells left behind are marked one at a time by coroutines that share the isSettingMark
 * flag and keep leftMarkCells in step, and every forward move is pushed on a record stack that
 * GoBackward pops to undo. When at most one cell remains and the player stands on floor beside the
 * target, the board enters LastTile, walks the player into the target and, once no cells remain,
 * records the win and shows the win dialog. ClearBoard resets the swipe detector that PrepareBoard
 * looks up, so ResetBoard needs an earlier PrepareBoard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class GameBoard : MonoBehaviour
{
    /// <summary>
    /// Gap added per unit of cell offset on top of cellSize in GetCellPosition, so neighbouring
    /// sprites sit slightly apart.
    /// </summary>
    public const float CellMargin = 0.02f;
    /// <summary>
    /// Used unscaled only when GetScales returns 1 or more, that is at most 4 columns and 5 rows;
    /// larger boards shrink it by the scale factor.
    /// </summary>
    private const float DefaultCellSize = 2f;
    /// <summary>
    /// Set by GenerateGrid before any position is computed; GetCellPosition and both barrier
    /// positions depend on it.
    /// </summary>
    private float cellSize;

    /// <summary>
    /// Every prefab in this list other than the player and the two barrier prefabs goes through
    /// SetupBaseTile, so each needs a BaseTile whose tile object has a SpriteRenderer; the target
    /// prefab's BaseTile must be a Target because GenerateGrid casts it.
    /// </summary>
    public GameObject tilePrefab;
    public GameObject obstaclePrefab;
    /// <summary>
    /// Needs a Player component; GenerateGrid reads it and uses its anim, spriterenderer and
    /// SetScale.
    /// </summary>
    public GameObject playerPrefab;
    public GameObject hBarrierPrefab;
    public GameObject vBarrierPrefab;
    public GameObject targetPrefab;
    public GameObject portalPrefab;
    public GameObject oneWayHPrefab;
    public GameObject oneWayVPrefab;
    public GameObject autoTurnLeftPrefab;
    public GameObject autoTurnRightPrefab;
    public GameObject autoTurnUpPrefab;
    public GameObject autoTurnDownPrefab;

    /// <summary>
    /// Parent of everything the board spawns; ClearBoard destroys all its children, so anything
    /// else placed under it is destroyed on reset as well.
    /// </summary>
    public Transform containerTransform;
    /// <summary>
    /// Instantiated once per shown answer step; only the latest instance is kept in hintHandObject.
    /// </summary>
    public GuideHandSwipe hintHandPrefab;

    /// <summary>
    /// Looked up by SetGestureCallbacks; stays null if this GameObject has no SwipeDetector.
    /// </summary>
    private SwipeDetector swipeDetector;
    /// <summary>
    /// Level data: size, initial cells, barriers and answer steps. Only read after PrepareBoard
    /// sets it, so ResetBoard can rebuild from the same instance.
    /// </summary>
    private BoardInfo board;

    private GameBoardCell[,] currentCells; //根据prepareBoard复制board.Cells。进行游戏的时候会改变
    /// <summary>
    /// Pending moves; chained auto-turn and portal moves are added here by tween completion
    /// callbacks.
    /// </summary>
    private MovingQueue movingQueue = new MovingQueue();
    /// <summary>
    /// Holds each forward move for undo; ShowAnswerSteps rebuilds the level only when this stack is
    /// not empty.
    /// </summary>
    private MovingRecordStack movingRecordStack = new MovingRecordStack();

    private BaseTile[,] tiles; //（保存已创建的所有的基础地板）
    private int totalNeedMarkCells; //需要标记的总格子数=可标记的地砖数量：Tile和One_Way_xxx
    private int leftMarkCells; //还没被标记的格子数，leftMarkCells==0则Win
    private Player player;
    private Target target;
    /// <summary>
    /// Logical player cell; MovePlayer and PortalMovePlayer overwrite it only after the old value
    /// has been used as the move's start.
    /// </summary>
    private int playerRow;
    private int playerCol;

    private bool isMoving; //在滑动过程中不接收新的move
    private bool isSettingMark; //在设置地砖被标记的过程中，同一时间只能处理一样内容，用于解决一瞬间踩多个相同位置的坐标后产生连击效果的问题
    /// <summary>
    /// True from ShowAnswerSteps until ShowStep runs past the last step or the game ends; while
    /// set, only swipes matching the current step are accepted.
    /// </summary>
    private bool isShowingAnswer;
    /// <summary>
    /// Ready accepts input; LastTile is the scripted walk into the target and slows moves; GameOver
    /// stops answer hints and guards OnWin; NotReady lasts between ClearBoard and PrepareBoard.
    /// </summary>
    private GameBoardState gameState;
    /// <summary>
    /// The one visible hint hand, replaced on each step and destroyed by HideAnswerSteps.
    /// </summary>
    private GameObject hintHandObject;
    /// <summary>
    /// Index into board.AnswerSteps of the step the player must swipe next.
    /// </summary>
    private int currentAnswerStep;

/// <summary>
/// Builds a fresh working grid from boardInfo, spawns its objects and enables input by ending in
/// Ready. The working cells and the tiles array must exist before GenerateGrid fills them, and the
/// state turns Ready only after the player and target are placed.
/// </summary>
public void PrepareBoard(BoardInfo boardInfo)
{
    board = boardInfo;
    currentCells = new GameBoardCell[board.TotalRow, board.TotalCol];
    tiles = new BaseTile[board.TotalRow, board.TotalCol];
    for (int row = 0; row < board.TotalRow; row++)
    {
        for (int col = 0; col < board.TotalCol; col++)
        {
            // Each working cell is built from the level cell; moves mark and clear these working
            // cells, and ResetBoard builds them again from board.Cells.
            currentCells[row, col] = new GameBoardCell(board.Cells[row, col]);
        }
    }

    GenerateGrid();
    SetGestureCallbacks();
    gameState = GameBoardState.Ready;
}

     /// <summary>
     /// Destroys every spawned object and resets all move, mark and answer state so PrepareBoard
     /// can rebuild. It calls swipeDetector.Reset, so it needs the detector found by an earlier
     /// PrepareBoard.
     /// </summary>
     private void ClearBoard()
     {
         foreach (Transform child in containerTransform)
         {
             // Unity's Destroy takes effect at the end of the frame, so the old objects remain
             // until then while the new ones are spawned.
             Destroy(child.gameObject);
         }

         currentCells = null;
         tiles = null;
         player = null;
         target = null;
         totalNeedMarkCells = leftMarkCells = 0;
         isMoving = false;
         isSettingMark = false;
         isShowingAnswer = false;
         // Marking coroutines and move timers of the old board stop with it; after a win the win
         // dialog's timer runs on.
         if (gameState != GameBoardState.GameOver) StopAllCoroutines();
         gameState = GameBoardState.NotReady;
         swipeDetector.Reset();
         // A new queue and stack drop any pending moves and undo history of the old board.
         movingQueue = new MovingQueue();
         movingRecordStack = new MovingRecordStack();
     }

     /// <summary>
     /// Rebuilds the board from boardInfo; passing the current board restarts the level.
     /// </summary>
     public void ResetBoard(BoardInfo boardInfo)
     {
         ClearBoard();
         PrepareBoard(boardInfo);
     }

     public bool IsShowingAnswer()
     {
         return isShowingAnswer;
     }

     /// <summary>
     /// Starts answer mode: the first hint appears after delay seconds, later hints after each
     /// matching swipe. The first step is read from answerSteps and the rest from
     /// board.AnswerSteps, so the two lists must hold the same steps.
     /// </summary>
     public void ShowAnswerSteps(List<BoardMoveStep> answerSteps, float delay)
     {
         if (answerSteps == null || answerSteps.Count == 0) return;
         // If any move has been made, the level is rebuilt so the hints start from the initial
         // position.
         if (!movingRecordStack.IsEmpty()) ResetBoard(board);

         isShowingAnswer = true;
         currentAnswerStep = 0;
         Timer.Schedule(delay, () => { ShowStep(answerSteps, 0); }, this);
     }

     /// <summary>
     /// Destroys the shown hint hand, if any; answer mode itself stays on.
     /// </summary>
     public void HideAnswerSteps()
     {
         if (hintHandObject != null)
         {
             Destroy(hintHandObject);
             hintHandObject = null;
         }
     }
     /// <summary>
     /// Returns null outside answer mode or once every step has been swiped.
     /// </summary>
     private BoardMoveStep? GetCurrentAnswerStep()
    {
        if (!isShowingAnswer || currentAnswerStep < 0 || currentAnswerStep >= board.AnswerSteps.Count) return null;
        return board.AnswerSteps[currentAnswerStep];
    }

    /// <summary>
    /// Shows the hint for step index. Reaching the end of the list or a finished game ends answer
    /// mode without removing the last hint hand.
    /// </summary>
    private void ShowStep(List<BoardMoveStep> answerSteps, int index)
    {
        if (index == answerSteps.Count || gameState == GameBoardState.GameOver)
        {
            isShowingAnswer = false;
            return;
        }

        var moveStep = answerSteps[index];
        var hintHand = Instantiate(hintHandPrefab, containerTransform);
        switch (moveStep)
        {
            case BoardMoveStep.Up:
                hintHand.Swipe(Direction.UP);
                break;
            case BoardMoveStep.Down:
                hintHand.Swipe(Direction.DOWN);
                break;
            case BoardMoveStep.Left:
                hintHand.Swipe(Direction.LEFT);
                break;
            case BoardMoveStep.Right:
                hintHand.Swipe(Direction.RIGHT);
                break;
        }

        // The previous hand is destroyed before the new one is stored, so only one hand is visible
        // at a time.
        HideAnswerSteps();
        hintHandObject = hintHand.gameObject;
    }

    //将一个(多个)移动操作添加到队列中，去执行，以解决在处理过程中再次有滑动的问题
    private void EnqueueMoving(MovingAction action)
    {
        // DequeueMoving is called only from here, so an action added while a move runs stays
        // queued until the next enqueue made while nothing is moving.
        movingQueue.Enqueue(action);
        if (!isMoving) DequeueMoving(); //如果此时不在进行其他滑动
    }

    //将队列里面的移动操作(依次)执行，执行过程完全结束后继续从队列里面取下一个操作执行
    private void DequeueMoving()
    {
        // Runs at most one action per call; a null action does nothing.
        MovingAction action = movingQueue.Dequeue();
        if (action != null)
        {
            // Portal actions carry the entry portal cell in EndPosition; other actions slide from
            // the player's current cell.
            if (!action.IsPortal)
            {
                MoveToDirection(action.Direction, action.IsBackward, action.IsIgnoreCurrent);
            }
            else
            {
                MoveIntoPortal(action.Direction, action.EndPosition[0], action.EndPosition[1], action.IsBackward);
            }
        }
    }

    //在某个方向上一直查找直到不能再移动（碰撞障碍物，到达地图尽头）
    private void MoveToDirection(Direction direction, bool isBackward, bool isIgnoreCurrent)
    {
        int targetCol = playerCol;
        int targetRow = playerRow;

        //如果遇到可自动方向的块，需要加入新的move方向，从而实现顺着方向直接连续移动
        MovingAction nextMovingAction = new MovingAction(Direction.NONE, isBackward);

        if (direction == Direction.UP)
        {
            // The first iteration checks the player's own cell, which CanMove judges by the
            // leaving rules; each later cell uses the entering rules and may set nextMovingAction.
            for (int row = targetRow; row >= 0; row--)
            {
                if (CanMove(row, targetCol, direction, isIgnoreCurrent, isBackward, nextMovingAction))
                {
                    targetRow = row;
                    // Stops right after an auto-turn, portal or target cell, so the player halts
                    // on it rather than passing over it.
                    if (IsBreakOnNextTile(nextMovingAction, row, targetCol)) break;
                }
                else
                {
                    break;
                }
            }
        }
        else if (direction == Direction.DOWN)
        {
            for (int row = targetRow; row < board.TotalRow; row++)
            {
                if (CanMove(row, targetCol, direction, isIgnoreCurrent, isBackward, nextMovingAction))
                {
                    targetRow = row;
                    if (IsBreakOnNextTile(nextMovingAction, row, targetCol)) break;
                }
                else
                {
                    break;
                }
            }
        }
        else if (direction == Direction.LEFT)
        {
            for (int col = targetCol; col >= 0; col--)
            {
                if (CanMove(targetRow, col, direction, isIgnoreCurrent, isBackward, nextMovingAction))
                {
                    targetCol = col;
                    if (IsBreakOnNextTile(nextMovingAction, targetRow, col))
                        break;
                }
                else
                {
                    break;
                }
            }
        }
        else if (direction == Direction.RIGHT)
        {
            for (int col = targetCol; col < board.TotalCol; col++)
            {
                if (CanMove(targetRow, col, direction, isIgnoreCurrent, isBackward, nextMovingAction))
                {
                    targetCol = col;
                    if (IsBreakOnNextTile(nextMovingAction, targetRow, col))
                        break;
                }
                else
                {
                    break;
                }
            }
        }


        // When the tween ends, an auto-turn chains a new slide that ignores the rules of the arrow
        // cell under the player, a portal chains a teleport from this cell, and a plain stop
        // checks for the last tile or a win.
        MovePlayer(direction, targetRow, targetCol, isBackward, delegate
        {
            SetPlayerIdleAnim(direction);
            if (nextMovingAction.Direction != Direction.NONE)
            {
                if (nextMovingAction.Direction == Direction.UP)
                {
                    swipeDetector.OnSwipeUp();
                    EnqueueMoving(new MovingAction(Direction.UP, isBackward).SetIgnoreCurrent());
                }

                if (nextMovingAction.Direction == Direction.DOWN)
                {
                    swipeDetector.OnSwipeDown();
                    EnqueueMoving(new MovingAction(Direction.DOWN, isBackward).SetIgnoreCurrent());
                }

                if (nextMovingAction.Direction == Direction.LEFT)
                {
                    swipeDetector.OnSwipeLeft();
                    EnqueueMoving(new MovingAction(Direction.LEFT, isBackward).SetIgnoreCurrent());
                }

                if (nextMovingAction.Direction == Direction.RIGHT)
                {
                    swipeDetector.OnSwipeRight();
                    EnqueueMoving(new MovingAction(Direction.RIGHT, isBackward).SetIgnoreCurrent());
                }
            }
            else if (nextMovingAction.IsPortal)
            {
                // The portal cell just reached is passed as the entry so MoveIntoPortal skips it
                // when looking for the exit.
                EnqueueMoving(new MovingActionPortal(direction, isBackward, new[] {targetRow, targetCol}));
            }
            else
            {
                CheckIfWin();
            }
        });
    }

    //判断一个move操作链下面一个地砖中断
    private bool IsBreakOnNextTile(MovingAction nextMovingAction, int row, int col)
    {
        //下一个位置是主动前行方向，则中断
        //下一个位置是传送门，则中断
        //如果下一个位置是终点，也需要中断
        return nextMovingAction.IsPortal || nextMovingAction.Direction != Direction.NONE ||
               currentCells[row, col].IsTarget();
    }

    //判断是否可以移动到某个位置，各种情况由各枚举类型根据实际情况实现
    //nextMovingAction:可以用于改变bool的状态
    private bool CanMove(int targetRow, int targetCol, Direction direction, bool isIgnoreCurrent, bool isBackward,
        MovingAction nextMovingAction)
    {
        //当前位置状态
        GameBoardCell cell = currentCells[targetRow, targetCol];
        // The cell the player stands on is judged by whether it can be left in this direction;
        // every other cell by whether it can be entered.
        if (targetCol == playerCol && targetRow == playerRow)
        {
            if (CanMoveOnCurrentTile(cell, direction, isIgnoreCurrent)) return true;
        }
        else
        {
            if (CanMoveToNext(cell, direction, isBackward, nextMovingAction)) return true;
        }

        return false;
    }

    //当前位置按照direction判断是否可以滑动
    private bool CanMoveOnCurrentTile(GameBoardCell boardCell, Direction direction, bool isIgnoreCurrent)
    {
        if (isIgnoreCurrent) return true; //滑动操作自身不受当前位置的限制，所以忽略对当前位置的判断。还是可能受后面位置的限制
        // Standing on a target that can be stood on ends movement: no slide leaves it unless the
        // current cell is ignored.
        if (boardCell.IsTarget() && target.CanStandingOn()) return false;
        // One-way cells restrict leaving as well as entering: a horizontal one allows only LEFT or
        // RIGHT, a vertical one only UP or DOWN.
        if (boardCell.IsOneWayH())
        {
            if (direction == Direction.UP || direction == Direction.DOWN) return false;
        }
        else if (boardCell.IsOneWayV())
        {
            if (direction == Direction.LEFT || direction == Direction.RIGHT) return false;
        }

        return true;
    }

    //按照direction能否达到一个位置，该位置的状态，以及根据isBackward执行不同动作
    private bool CanMoveToNext(GameBoardCell boardCell, Direction direction, bool isBackward,
        MovingAction nextMovingAction)
    {
        //下一个位置是终点
        if (boardCell.IsTarget() && !target.CanStandingOn()) return false;
        // Obstacles and cells flagged IsPassedBy stop the slide before them.
        if (boardCell.IsObstacle()) return false;
        if (boardCell.IsPassedBy) return false;
        if (boardCell.IsOneWayH())
        {
            if (direction == Direction.UP || direction == Direction.DOWN) return false;
        }
        else if (boardCell.IsOneWayV())
        {
            if (direction == Direction.LEFT || direction == Direction.RIGHT) return false;
        }

        //标记方向键状态
        if (boardCell.IsAutoTurnUp())
        {
            // All blocking checks come first, so an arrow or portal is recorded only on a cell the
            // player actually enters; the arrow's direction becomes the next chained slide.
            nextMovingAction.Direction = Direction.UP;
            return true;
        }

        if (boardCell.IsAutoTurnDown())
        {
            nextMovingAction.Direction = Direction.DOWN;
            return true;
        }

        if (boardCell.IsAutoTurnLeft())
        {
            nextMovingAction.Direction = Direction.LEFT;
            return true;
        }

        if (boardCell.IsAutoTurnRight())
        {
            nextMovingAction.Direction = Direction.RIGHT;
            return true;
        }

        //标记传送门状态
        if (boardCell.IsPortal())
        {
            // Only the flag is set here; MoveToDirection's completion supplies the entry cell.
            nextMovingAction.IsPortal = true;
            return true;
        }

        return true;
    }

    //根据不同的滑动方向来设置玩家静止时的朝向
    private void SetPlayerIdleAnim(Direction direction)
    {
        // Every walk and idle flag is cleared first so exactly one idle pose is set; NONE leaves
        // all of them false.
        player.anim.SetBool("IsWalkLeft", false);
        player.anim.SetBool("IsWalkRight", false);
        player.anim.SetBool("IsIdleDown", false);
        player.anim.SetBool("IsIdleUp", false);
        player.anim.SetBool("IsIdleLeftFace", false);
        player.anim.SetBool("IsIdleRightFace", false);
        switch (direction)
        {
            case Direction.UP:
                player.anim.SetBool("IsIdleUp", true);
                break;
            case Direction.DOWN:
                player.anim.SetBool("IsIdleDown", true);
                break;
            case Direction.LEFT:
                player.anim.SetBool("IsIdleLeftFace", true);
                break;
            case Direction.RIGHT:
                player.anim.SetBool("IsIdleRightFace", true);
                break;
        }
    }

    //生成网格，并获取：playerRow, playerCol, totalNeedMarkCells
    //计算缩放系数，然后设置游戏对象的大小
    private void GenerateGrid()
    {
        // Example: 8 columns and 6 rows give min(0.5, 0.83) = 0.5, so cells are 1 unit and sprites
        // are halved; a board of at most 4 columns and 5 rows keeps 2-unit cells at full size.
        float scales = GetScales();
        if (scales < 1f)
        {
            cellSize = DefaultCellSize * scales;
        }
        else
        {
            cellSize = DefaultCellSize;
        }

        for (var row = 0; row < board.TotalRow; row++)
        {
            for (var col = 0; col < board.TotalCol; col++)
            {
                GameBoardCell cell = currentCells[row, col];
                BoardCellType cellType = cell.CellType;

                //位置
                Vector3 position = GetCellPosition(row, col);
                // Blank (floor) and Player cells get a floor tile. Floor tiles count as markable;
                // the start tile does not, and the key stone's count makes up for it.
                if (cellType == BoardCellType.Blank || cellType == BoardCellType.Player)
                {
                    GameObject tile = Instantiate(tilePrefab, containerTransform);
                    SetupBaseTile(tile, cellType == BoardCellType.Blank, row, col, position, scales);
                }

                if (cellType == BoardCellType.Target)
                {
                    // The target counts as markable; the local name hides the field, so the field
                    // is set through this.
                    GameObject target = Instantiate(targetPrefab, containerTransform);
                    this.target = (Target) SetupBaseTile(target, true, row, col, position, scales);
                }

                // Each remaining cell type gets one prefab; only the one-way tiles among them
                // count as markable.
                GameObject go = null;
                if (cellType == BoardCellType.Obstacle)
                {
                    go = Instantiate(obstaclePrefab, containerTransform);
                }
                else if (cellType == BoardCellType.Portal)
                {
                    go = Instantiate(portalPrefab, containerTransform);
                }
                else if (cellType == BoardCellType.One_Way_H)
                {
                    go = Instantiate(oneWayHPrefab, containerTransform);
                }
                else if (cellType == BoardCellType.One_Way_V)
                {
                    go = Instantiate(oneWayVPrefab, containerTransform);
                }
                else if (cellType == BoardCellType.Auto_Turn_Down)
                {
                    go = Instantiate(autoTurnDownPrefab, containerTransform);
                }
                else if (cellType == BoardCellType.Auto_Turn_Up)
                {
                    go = Instantiate(autoTurnUpPrefab, containerTransform);
                }
                else if (cellType == BoardCellType.Auto_Turn_Left)
                {
                    go = Instantiate(autoTurnLeftPrefab, containerTransform);
                }
                else if (cellType == BoardCellType.Auto_Turn_Right)
                {
                    go = Instantiate(autoTurnRightPrefab, containerTransform);
                }

                if (go != null)
                {
                    bool isMarkable = cellType == BoardCellType.One_Way_H || cellType == BoardCellType.One_Way_V;
                    SetupBaseTile(go, isMarkable, row, col, position, scales);
                }

                //preafabs
                if (cellType == BoardCellType.Player)
                {
                    //player
                    var playerObject = Instantiate(playerPrefab, containerTransform);
                    // The start cell gets both a floor tile, stored in tiles, and the player
                    // object.
                    player = playerObject.GetComponent<Player>();
                    player.transform.position = position;
                    playerRow = row;
                    playerCol = col;
                    player.SetScale(scales);

                    SetLayerOrder(player.spriterenderer, row, col);
                    SetObjectScale(player.spriterenderer, scales);
                    cell.Clear();
                }
            }
        }

        // All markable cells start unmarked.
        leftMarkCells = totalNeedMarkCells;
    }

    /// <summary>
    /// Places one board object, registers its BaseTile in tiles, sets its draw order by row and
    /// shrinks it for large boards. GenerateGrid calls it at most once per cell because the cell
    /// types are exclusive, so no entry in tiles is replaced.
    /// </summary>
    private BaseTile SetupBaseTile(GameObject baseTileObj, bool isMarkable, int row, int col, Vector3 cellPosition,
        float cellScale)
    {
        baseTileObj.transform.position = cellPosition;
        tiles[row, col] = baseTileObj.GetComponent<BaseTile>();
        tiles[row, col].SetCellPosition(row, col);
        SetLayerOrder(tiles[row, col].tile.gameObject, row, col);
        SetObjectScale(baseTileObj, cellScale);

        if (isMarkable)
        {
            // Counted once per markable object; GenerateGrid copies the total into leftMarkCells.
            totalNeedMarkCells++;
        }

        if (tiles[row, col] is Tile)
        {
            // Only floor tiles are flagged blank; OnLastTile also tests for the Tile type to see
            // whether the player stands on floor.
            tiles[row, col].IsBlank = true;
        }

        return tiles[row, col];
    }

    //执行进入传送门的动画，然后传送到其他位置
    private void MoveIntoPortal(Direction direction, int entryRow, int entryCol, bool isBackward)
    {
        // Teleports to the first other portal in row-major order and resumes the slide in the same
        // direction from it. With more than two portals the exit is always the first one found; if
        // no other portal exists, nothing happens.
        for (int row = 0; row < board.TotalRow; row++)
        {
            for (int col = 0; col < board.TotalCol; col++)
            {
                if (currentCells[row, col].CellType == BoardCellType.Portal)
                {
                    if (row == entryRow && col == entryCol) continue; //传送门跳过自身

                    // Portal-in flags are set only after every idle and walk flag is cleared;
                    // PortalMovePlayer later clears the portal-in flag and sets the matching idle
                    // one.
                    player.anim.SetBool("IsIdleDown", false);
                    player.anim.SetBool("IsIdleRightFace", false);
                    player.anim.SetBool("IsIdleLeftFace", false);
                    player.anim.SetBool("IsIdleUp", false);
                    player.anim.SetBool("IsWalkLeft", false);
                    player.anim.SetBool("IsWalkRight", false);
                    if (direction == Direction.UP) player.anim.SetBool("IsUpPortalIn", true);
                    if (direction == Direction.DOWN) player.anim.SetBool("IsDownPortalIn", true);
                    if (direction == Direction.LEFT) player.anim.SetBool("IsLeftPortalIn", true);
                    if (direction == Direction.RIGHT) player.anim.SetBool("IsRightPortalIn", true);
                    // Input stays blocked through the 0.5 s entry animation and the exit;
                    // PortalMovePlayer clears isMoving before the slide resumes.
                    isMoving = true;

                    Timer.Schedule(0.5f, () =>
                    {
                        PortalMovePlayer(direction, row, col, isBackward, delegate
                        {
                            //传送门出口继续直行
                            if (direction == Direction.UP)
                            {
                                // SetIgnoreCurrent lets the slide leave the exit portal whatever
                                // rules its cell has.
                                EnqueueMoving(new MovingAction(Direction.UP, isBackward).SetIgnoreCurrent());
                            }

                            if (direction == Direction.DOWN)
                            {
                                EnqueueMoving(new MovingAction(Direction.DOWN, isBackward).SetIgnoreCurrent());
                            }

                            if (direction == Direction.LEFT)
                            {
                                EnqueueMoving(new MovingAction(Direction.LEFT, isBackward).SetIgnoreCurrent());
                            }

                            if (direction == Direction.RIGHT)
                            {
                                EnqueueMoving(new MovingAction(Direction.RIGHT, isBackward).SetIgnoreCurrent());
                            }
                        });
                    }, this);

                    return;
                }
            }
        }
    }

    //通过传送门的移动
    private void PortalMovePlayer(Direction direction, int row, int col, bool isBackward, System.Action completion)
    {
        //深度
        // SetLayerOrder adds, so the player's order moves by the rows between the two portals.
        SetLayerOrder(player.spriterenderer, row - playerRow, col);

        // Example for the order change above: from a portal in row 2 to one in row 5 the sorting
        // order rises by 30; the col argument is ignored by that overload.
        player.transform.position = GetCellPosition(row, col);
        if (direction == Direction.UP)
        {
            player.anim.SetBool("IsUpPortalIn", false);
            player.anim.SetBool("IsIdleUp", true);
        }

        if (direction == Direction.DOWN)
        {
            player.anim.SetBool("IsDownPortalIn", false);
            player.anim.SetBool("IsIdleDown", true);
        }

        if (direction == Direction.LEFT)
        {
            player.anim.SetBool("IsLeftPortalIn", false);
            player.anim.SetBool("IsIdleLeftFace", true);
        }

        if (direction == Direction.RIGHT)
        {
            player.anim.SetBool("IsRightPortalIn", false);
            player.anim.SetBool("IsIdleRightFace", true);
        }

        // The record is pushed before playerRow and playerCol change, because it needs the entry
        // cell as the start.
        if (!isBackward) movingRecordStack.Forward(direction, new[] {playerRow, playerCol}, new[] {row, col});
        playerRow = row;
        playerCol = col;

        if (completion != null)
        {
            // isMoving is cleared only in this delayed callback, half a second after the jump.
            Timer.Schedule(0.5f, () =>
            {
                isMoving = false;
                completion();
            }, this);
        }
    }

    //正常的墙壁之间的移动：包括：去green block，跳过横竖单向格子，顺着前后左右4个方向键走，等
    private void MovePlayer(Direction direction, int row, int col, bool isBackward, System.Action completion)
    {
        Debug.Log($">>>>>>>>>>>>MovePlayer>>>> Direction:{direction}, To [{row}-{col}]");

        isMoving = true;
        int moveDistance = Math.Abs(row - playerRow) + Math.Abs(col - playerCol); //实际移动了几步

        // Each cell takes 0.15 s, or 0.5 s during the last-tile walk; a 4-cell slide lasts 0.6 s
        // and a zero-length one has zero duration.
        float moveDuration = gameState == GameBoardState.LastTile ? 0.5f : 0.15f;
        moveDuration *= moveDistance;

        player.transform.DOMove(GetCellPosition(row, col), moveDuration).OnComplete(() =>
        {
            isMoving = false;
            // During an undo, landing on a cell that cannot be marked starts another undo, so undo
            // keeps stepping back until it reaches a markable cell or the stack is empty.
            if (isBackward)
            {
                //兼容滑行中reset棋盘时，call棋盘的goBackward会触发player.backward移动
                if (!currentCells[playerRow, playerCol].canMarkable())
                {
                    GoBackward();
                }
            }

            if (completion != null)
            {
                completion();
            }
        });


        // The record, the marking and the position update must run in this order: both the record
        // and MarkCellsPassedBy read the old playerRow and playerCol as the move's start.
        if (!isBackward) movingRecordStack.Forward(direction, new[] {playerRow, playerCol}, new[] {row, col});
        MarkCellsPassedBy(direction, row, col, isBackward);
        playerRow = row;
        playerCol = col;

        //滑动音效
        if (moveDistance > 0)
        {
            SoundManager.MoveSound();
        }
    }

    //标记中间经过的地板
    private void MarkCellsPassedBy(Direction direction, int targetRow, int targetCol, bool isBackward)
    {
        // Starts one marking coroutine per cell from the start cell up to, but not including, the
        // destination; the destination is marked by the next move that leaves it.
        bool isHorizontal = direction == Direction.LEFT || direction == Direction.RIGHT;
        int start, count;
        bool isForward;

        if (isHorizontal)
        {
            start = playerCol;
            count = Math.Abs(targetCol - start);
            isForward = targetCol > start;
        }
        else
        {
            start = playerRow;
            count = Math.Abs(targetRow - start);
            isForward = targetRow > start;
        }

        //当前位置之前的全部清空掉，需要额外加一个单位
        //一个个清算，根据数量设置延迟时间。一次性清算，会导致后一个先变成绿色，但是前面一个还是橙色
        if (isForward)
        {
            // The indexes run from start toward end. Undo shifts them one step on, so it
            // unmarks the cells the reversed move marked: its start cell and the path, not the
            // cell the player leaves from.
            int end = start + count;
            if (isBackward)
            {
                start++;
                end++;
            }

            for (int index = start; index < end; index++)
            {
                if (isHorizontal)
                {
                    StartCoroutine(DoMarkCellPassedBy(direction, playerRow, index, isBackward));
                }
                else
                {
                    StartCoroutine(DoMarkCellPassedBy(direction, index, playerCol, isBackward));
                }
            }
        }
        else
        {
            int end = start - count;
            if (isBackward)
            {
                start--;
                end--;
            }

            // Example: the player slid right from column 1 to 4, marking 1, 2 and 3. Undoing from
            // column 4 gives start 4 and end 1, shifted to 3 and 0, so columns 3, 2 and 1 are
            // unmarked and column 4 is left alone.
            for (int index = start; index > end; index--)
            {
                if (isHorizontal)
                {
                    StartCoroutine(DoMarkCellPassedBy(direction, playerRow, index, isBackward));
                }
                else
                {
                    StartCoroutine(DoMarkCellPassedBy(direction, index, playerCol, isBackward));
                }
            }
        }
    }

    private IEnumerator DoMarkCellPassedBy(Direction direction, int row, int col, bool isBackward)
    {
        // Coroutines started together take turns: each polls every 0.05 s until the flag is free,
        // then holds it for 0.1 s, so cells of one slide are processed one at a time about 0.1 s
        // apart.
        while (isSettingMark)
        {
            yield return new WaitForSeconds(0.05f);
        }

        isSettingMark = true;

        // Runs once per cell even when the cell is not markable, so a vertical slide shifts the
        // player's draw order by 10 per row crossed, in step with the row-based orders of
        // SetLayerOrder.
        SetLayerOrderOnMove(player.spriterenderer, direction);
        GameBoardCell cell = currentCells[row, col];
        // Cells for which canMarkable is false leave the cell and leftMarkCells unchanged but
        // still notify neighbours and the target.
        if (cell.canMarkable())
        {
            cell.MarkPassedBy(!isBackward);
            tiles[row, col].MarkPassedBy(!isBackward, GetSurroundingTiles(row, col));

            Debug.Log($"Passedby:{row} - {col}");

            if (isBackward)
            {
                leftMarkCells++;
            }
            else
            {
                leftMarkCells--;
            }

            Debug.Log($"BlankCells left:{leftMarkCells}");
        }

        //周围元素的颜色根据自己的颜色决定
        ChangeSurroundingsTilesState(!isBackward, row, col);

        // The target receives the total and the remaining count after every cell, marked or not.
        target.SinkTop(totalNeedMarkCells, leftMarkCells);

        yield return new WaitForSeconds(0.1f); //每个动作延迟0.1秒，主要是为了延迟设置bool来控制“决定播放音效”的操作
        isSettingMark = false;

        // Only forward marking can finish the level; undo never calls CheckIfWin here.
        if (!isBackward)
        {
            CheckIfWin();
        }
    }

    /// <summary>
    /// Returns the farthest cell reachable in a direction counting only obstacles and barriers: the
    /// start itself if the first step is blocked, and (0, 0) for NONE. HasVBarrier(r, c) is the
    /// edge between columns c-1 and c and HasHBarrier(r, c) the edge between rows r-1 and r,
    /// matching the barrier positions, so moving left into column 3 checks HasVBarrier(r, 4) and
    /// moving right into it checks HasVBarrier(r, 3).
    /// </summary>
    private Vector2Int GetMaxPassablePosition(int startRow, int startCol, Direction direction)
    {
        int row = 0, col = 0;
        if (direction == Direction.LEFT || direction == Direction.RIGHT)
        {
            row = startRow;
            col = startCol;
            bool isToLeft = direction == Direction.LEFT;
            int start = isToLeft ? col - 1 : col + 1;
            int end = isToLeft ? -1 : board.TotalCol;
            int step = isToLeft ? -1 : 1;
            int hbar = isToLeft ? 1 : 0;
            for (int nextCol = start; nextCol != end; nextCol += step)
            {
                GameBoardCell cell = currentCells[row, nextCol];

                if (cell.IsObstacle())
                {
                    break;
                }

                if (board.HasVBarrier(row, nextCol + hbar))
                {
                    break;
                }

                col = nextCol;
            }
        }
        else if (direction == Direction.UP || direction == Direction.DOWN)
        {
            row = startRow;
            col = startCol;
            bool isToTop = direction == Direction.UP;
            int start = isToTop ? row - 1 : row + 1;
            int end = isToTop ? -1 : board.TotalRow;
            int step = isToTop ? -1 : 1;
            int vbar = isToTop ? 1 : 0;
            for (var nextRow = start; nextRow != end; nextRow += step)
            {
                GameBoardCell cell = currentCells[nextRow, col];
                if (cell.IsObstacle())
                {
                    break;
                }

                if (board.HasHBarrier(nextRow + vbar, col))
                {
                    break;
                }

                row = nextRow;
            }
        }

        return new Vector2Int(row, col);
    }

    /// <summary>
    /// With no cells left a win needs the LastTile state; in Ready it first starts the walk into
    /// the target. With one cell left it also tries OnLastTile, which proceeds only if the player
    /// is on floor next to the target. Returns true only when OnWin is called. Example: one cell
    /// left, player on floor beside the target: LastTile starts, the walk marks the cell left
    /// behind, the count reaches zero and the marking coroutine's check calls OnWin.
    /// </summary>
    private bool CheckIfWin()
    {
        if (leftMarkCells == 0)
        {
            if (gameState == GameBoardState.LastTile)
            {
                //victory
                OnWin();
                return true;
            }
            else if (gameState == GameBoardState.Ready)
            {
                OnLastTile();
            }
        }
        else if (leftMarkCells == 1)
        {
            OnLastTile();
        }

        return false;
    }

    //回退操作，会改变玩家的朝向
    public void GoBackward()
    {
        // Pops the newest record; an empty stack does nothing. The player faces away from the
        // recorded direction, and MovePlayer runs as an undo, so it is not recorded again and it
        // unmarks the path.
        var moveAction = movingRecordStack.Backward();
        if (moveAction != null)
        {
            switch (moveAction.Direction)
            {
                case Direction.UP:
                    player.Turn(Direction.DOWN);
                    break;
                case Direction.DOWN:
                    player.Turn(Direction.UP);
                    break;
                case Direction.LEFT:
                    player.Turn(Direction.RIGHT);
                    break;
                case Direction.RIGHT:
                    player.Turn(Direction.LEFT);
                    break;
            }

            MovePlayer(moveAction.Direction, moveAction.EndPosition[0], moveAction.EndPosition[1], true, null);
        }
    }


    /// <summary>
    /// Maps a grid cell to a world point with the grid centred on the origin and row 0 at the top.
    /// Example with 4 columns and cellSize 2: column 0 gives x = 0 - 2 + 0.5 = -1.5, then -1.5 * 2
    /// + -1.5 * 0.02 = -3.03; with 5 columns column 0 gives -2 and column 4 gives 2, so odd sizes
    /// put a cell on the centre line.
    /// </summary>
    private Vector3 GetCellPosition(int row, int col)
    {
        //cell
        float x = col - board.TotalCol / 2 + (board.TotalCol + 1) % 2 * 0.5f;
        float y = board.TotalRow / 2 - row - (board.TotalRow + 1) % 2 * 0.5f;

        //margin
        x = x * cellSize + x * CellMargin;
        y = y * cellSize + y * CellMargin;

        return new Vector3(x, y);
    }

    /// <summary>
    /// Horizontal barriers sit on the cell's top edge, raised by a further 0.42.
    /// </summary>
    private Vector3 GetHBarrierPosition(int row, int col)
    {
        return GetCellPosition(row, col) + new Vector3(0, cellSize / 2 + 0.42f);
    }

    /// <summary>
    /// Vertical barriers sit on the cell's left edge, also raised by 0.42.
    /// </summary>
    private Vector3 GetVBarrierPosition(int row, int col)
    {
        return GetCellPosition(row, col) - new Vector3(cellSize / 2, -0.42f);
    }

    //手势处理
    private void SetGestureCallbacks()
    {
        // Without a SwipeDetector on the same GameObject no callbacks are set and the board
        // receives no input.
        swipeDetector = GetComponent<SwipeDetector>();
        if (swipeDetector == null)
        {
            return;
        }

        swipeDetector.OnActionDown = () => { };

        // These callbacks only turn the player; moves are queued from OnActionRelease.
        swipeDetector.OnActionSwipeUp = () => { TurnPlayer(Direction.UP); };

        swipeDetector.OnActionSwipeDown = () => { TurnPlayer(Direction.DOWN); };

        swipeDetector.OnActionSwipeLeft = () => { TurnPlayer(Direction.LEFT); };

        swipeDetector.OnActionSwipeRight = () => { TurnPlayer(Direction.RIGHT); };

        swipeDetector.OnActionRelease = direction =>
        {
            if (!RespondsToUserOperation()) return;

            // The detector reports an int that is cast to Direction; NONE queues nothing.
            Direction moveDirection = (Direction) direction;

            bool isValidMove = false;
            if (isShowingAnswer)
            {
                if (moveDirection != Direction.NONE)
                {
                    BoardMoveStep? currentStep = GetCurrentAnswerStep();
                    // Steps and directions are compared by number, so each BoardMoveStep must
                    // share its underlying value with the Direction of the same name.
                    if (currentStep != null && (int) currentStep.Value == direction)
                    {
                        isValidMove = true;
                        currentAnswerStep++;
                        // The next hint is shown 0.75 s later; a wrong swipe is dropped and the
                        // step stays the same.
                        Timer.Schedule(0.75f, () => { ShowStep(board.AnswerSteps, currentAnswerStep); }, this);
                    }
                }

                if (!isValidMove)
                {
                    return;
                }
            }

            if (moveDirection == Direction.UP)
            {
                EnqueueMoving(new MovingAction(Direction.UP, false));
            }

            if (moveDirection == Direction.DOWN)
            {
                EnqueueMoving(new MovingAction(Direction.DOWN, false));
            }

            if (moveDirection == Direction.LEFT)
            {
                EnqueueMoving(new MovingAction(Direction.LEFT, false));
            }

            if (moveDirection == Direction.RIGHT)
            {
                EnqueueMoving(new MovingAction(Direction.RIGHT, false));
            }
        };
    }

    private void TurnPlayer(Direction direction)
    {
        if (RespondsToUserOperation()) player.Turn(direction);
    }

    private bool RespondsToUserOperation()
    {
        // Input is accepted only in Ready with no move running; LastTile, GameOver and NotReady
        // all block it.
        return !isMoving && gameState == GameBoardState.Ready;
    }

    private void OnLastTile()
    {
        //未踩完且非终点格子。踩完后最终会回到终点格子。
        if (!(tiles[playerRow, playerCol] is Tile) && leftMarkCells > 0)
        {
            return;
        }

        // Takes the first neighbour, in up, down, left, right order, that is a Target; with none,
        // nothing changes and the state stays Ready.
        BaseTile[] surrounds = GetSurroundingTiles(playerRow, playerCol);
        if (surrounds != null && surrounds.Length > 0)
        {
            foreach (BaseTile tile in surrounds)
            {
                if (tile != null && tile is Target)
                {
                    // isMoving blocks input while the target sinks; the completion releases it and
                    // queues one plain slide toward the target, which stops on the target cell.
                    isMoving = true;
                    gameState = GameBoardState.LastTile;
                    target.SinkMiddle(delegate
                    {
                        isMoving = false;
                        if (tile.row < playerRow)
                        {
                            player.Turn(Direction.UP);
                            EnqueueMoving(new MovingAction(Direction.UP, false));
                        }
                        else if (tile.row > playerRow)
                        {
                            player.Turn(Direction.DOWN);
                            EnqueueMoving(new MovingAction(Direction.DOWN, false));
                        }
                        else if (tile.col < playerCol)
                        {
                            player.Turn(Direction.LEFT);
                            EnqueueMoving(new MovingAction(Direction.LEFT, false));
                        }
                        else if (tile.col > playerCol)
                        {
                            player.Turn(Direction.RIGHT);
                            EnqueueMoving(new MovingAction(Direction.RIGHT, false));
                        }
                    });
                    break;
                }
            }
        }
    }

    private void OnWin()
    {
        // Returns at once on repeat calls, since both the marking coroutine and the move's
        // completion can call CheckIfWin after the last cell.
        if (gameState == GameBoardState.GameOver)
        {
            return;
        }

        gameState = GameBoardState.GameOver;
        SoundManager.KeySound();

        // The level is read before GameRecord.Win so the dialog gets the level just won even if
        // Win changes it.
        int currentLevel = GameRecord.CurrentLevel;
        GameRecord.Win(currentLevel);
        ShowInterstialAd();
        Timer.Schedule(1.2f, () =>
        {
            DialogUtil.ShowDialogWithContext<AttackWinDialogContext>("AttackWinDialog",
                new AttackWinDialogContext(currentLevel));
        }, this);

        // Destroying the detector stops further swipe input for this board.
        Destroy(swipeDetector);
        HideAnswerSteps();
    }

    private void OnFail()
    {
        // Ends the game and reloads the current level through SceneNavigator.
        gameState = GameBoardState.GameOver;
        SceneNavigator.GotoLevel(GameRecord.CurrentLevel, true);
    }

    private int SetLayerOrder(GameObject obj, int row, int col)
    {
        return SetLayerOrder(obj, row, col, 0);
    }

    /// <summary>
    /// Adds row * 10 + xOrder to the sprite's existing sorting order rather than replacing it, so
    /// the prefab's own order stays as a base and lower rows draw over higher ones. Example: a
    /// sprite at order 2 in row 3 ends at 32. A second call adds again, which PortalMovePlayer uses
    /// to shift by a row difference.
    /// </summary>
    private int SetLayerOrder(GameObject obj, int row, int col, int xOrder)
    {
        var index = row * 10 + xOrder;
        var spriteRender = obj.GetComponent<SpriteRenderer>();
        spriteRender.sortingOrder += index;
        return spriteRender.sortingOrder;
    }

    private void SetLayerOrderOnMove(GameObject obj, Direction direction)
    {
        // Shifts by one row's worth of order, 10, for vertical steps; horizontal steps leave the
        // order alone.
        var index = 0;
        if (direction == Direction.UP)
        {
            index = index - 10;
        }
        else if (direction == Direction.DOWN)
        {
            index = index + 10;
        }
        else
        {
            return;
        }

        var spriteRender = obj.GetComponent<SpriteRenderer>();
        var sortingOrder = spriteRender.sortingOrder;
        spriteRender.sortingOrder = sortingOrder + index;
    }

    private float GetScales()
    {
        // Fits the grid into a 4 by 5 unit area: the factor is the smaller of 4 / columns and 5 /
        // rows.
        float screenWidth = 4.0f;
        float screenHeight = 5.0f;
        float scaleX = screenWidth / board.TotalCol;
        float scaleY = screenHeight / board.TotalRow;

        return Math.Min(scaleX, scaleY);
    }

    private void SetObjectScale(GameObject gameObject, float scale)
    {
        // Only shrinks; factors of 1 or more leave the prefab scale unchanged, matching
        // GenerateGrid's cell size rule.
        if (scale < 1.0f)
        {
            Vector3 vector3 = gameObject.transform.localScale;
            gameObject.transform.localScale = vector3 * scale;
        }
    }

    private void ChangeSurroundingsTilesState(bool isMarkPassedBy, int row, int col)
    {
        // Each existing neighbour is given the direction from the changed cell to itself; the
        // indexes match GetSurroundingTiles.
        BaseTile[] surroundings = GetSurroundingTiles(row, col);

        ChangeTileState(surroundings[0], Direction.UP, isMarkPassedBy, row, col);
        ChangeTileState(surroundings[1], Direction.DOWN, isMarkPassedBy, row, col);
        ChangeTileState(surroundings[2], Direction.LEFT, isMarkPassedBy, row, col);
        ChangeTileState(surroundings[3], Direction.RIGHT, isMarkPassedBy, row, col);
    }

    private void ChangeTileState(BaseTile tile, Direction direction, bool isMarked, int row, int col)
    {
        if (tile != null)
        {
            tile.OnEventOtherMarked(direction, isMarked, row, col);
        }
    }

    private BaseTile[] GetSurroundingTiles(int row, int col)
    {
        // Always four slots in up, down, left, right order; a slot is null off the board or where
        // no object was set up.
        BaseTile[] surroundings = new BaseTile[4]; //initialize a new array

        if (row - 1 >= 0)
            surroundings[0] = tiles[row - 1, col];
        if (row + 1 < tiles.GetLength(0))
            surroundings[1] = tiles[row + 1, col];
        if (col - 1 >= 0)
            surroundings[2] = tiles[row, col - 1];
        if (col + 1 < tiles.GetLength(1))
            surroundings[3] = tiles[row, col + 1];
        return surroundings;
    }

    /// <summary>
    /// The win slot's ad is shown only when the strategy allows it and an ad is already loaded.
    /// After it shows, another is loaded for next time.
    /// </summary>
    private bool ShowInterstialAd()
    {
        var isInterstialAdShowing = false;
        if (UserStrategy.IsShowInterstialAd() && AppInterstialAd.isAdLoaded(AdViewIDConstants.Win))
        {
            isInterstialAdShowing = true;
            Timer.Schedule(1f, () => { DoShowInterstitialAd(); }, this);
        }

        // True when the ad was scheduled to show one second later.
        return isInterstialAdShowing;
    }

    private void DoShowInterstitialAd()
    {
        // Sets the win-page ad preference to true the first time; later calls find it already set.
        if (!CPlayerPrefs.GetBool(PrefKeys.PREF_KEY_NO_ADS_ENTERY_IN_WIN_PAGE, false))
        {
            CPlayerPrefs.SetBool(PrefKeys.PREF_KEY_NO_ADS_ENTERY_IN_WIN_PAGE, true);
        }

        AppInterstialAd.ShowAd(AdViewIDConstants.Win);
        CPlayerPrefs.RecordInterstialShowTime();
        // After the ad is shown and its time recorded, the retry count starts again from zero.
        GameRecord.retryCount = 0;

        AppInterstialAd.LoadAd(AdViewIDConstants.Win);
    }
}
