using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes sure the board has at least one move. When there is no suggestion, it recreates one or two
/// pieces so that one swap can line up three.
/// </summary>
public class AtLeastOneSuggestedPieces
{
    /// <summary>
    /// Does nothing while findSuggestedPieces returns any piece. If no candidate is found, the
    /// board is left unchanged.
    /// </summary>
    public void check(GameManager gameMgr, System.Func<List<GameObject>> findSuggestedPieces)
    {
        List<GameObject> tempList = findSuggestedPieces();
        if (0 < tempList.Count)
            return;

        List<AtLeastOneSuggestedPiecesInfo> infos
            = new List<AtLeastOneSuggestedPiecesInfo>();

        List<AtLeastOneSuggestedPiecesNotMatchInfo> notMatchInfos
    = new List<AtLeastOneSuggestedPiecesNotMatchInfo>();

        // The board is indexed [x, y], with x below boardWidth and y below boardHeight.
        for (int loop = 0; loop < gameMgr.boardWidth; ++loop)
        {
            for (int loop2 = 0; loop2 < gameMgr.boardHeight; ++loop2)
            {
                Board board = gameMgr.board[loop, loop2];
                // The origin only needs to be filled and switchable. Every other cell in a pattern
                // must also pass enableAtLeastMatch.
                if (!board.isFilled || !board.panel.isSwitchable()) continue;

                int type = board.piece.slotNum;

                // Straight pattern of four cells in a line, going right. For example, from (2, 5)
                // it uses (3, 5), (4, 5) and (5, 5), and it runs only if 5 < boardWidth.
                int slotWidth = loop + 3;
                int slotHeight = loop2;
                if (slotWidth < gameMgr.boardWidth)
                {
                    int next_x = loop + 1;
                    int next_y = loop2;

                    int result_x = loop + 2;
                    int result_y = loop2;

                    checkType1(gameMgr, type, loop, loop2,
                        next_x, next_y,
                        result_x, result_y,
                        slotWidth, slotHeight,
                        infos, notMatchInfos);
                }

                // The same pattern mirrored to the left; loop - 3 must not be negative.
                slotWidth = loop - 3;
                slotHeight = loop2;
                if (0 <= slotWidth)
                {
                    int next_x = loop - 1;
                    int next_y = loop2;

                    int result_x = loop - 2;
                    int result_y = loop2;

                    checkType1(gameMgr, type, loop, loop2,
                        next_x, next_y,
                        result_x, result_y,
                        slotWidth, slotHeight,
                        infos, notMatchInfos);
                }

                // The same pattern along y, first with y increasing and then with y decreasing.
                slotWidth = loop;
                slotHeight = loop2 + 3;
                if (slotHeight < gameMgr.boardHeight)
                {
                    int next_x = loop;
                    int next_y = loop2 + 1;

                    int result_x = loop;
                    int result_y = loop2 + 2;

                    checkType1(gameMgr, type, loop, loop2,
                        next_x, next_y,
                        result_x, result_y,
                        slotWidth, slotHeight,
                        infos, notMatchInfos);
                }

                slotWidth = loop;
                slotHeight = loop2 - 3;
                if (0 <= slotHeight)
                {
                    int next_x = loop;
                    int next_y = loop2 - 1;

                    int result_x = loop;
                    int result_y = loop2 - 2;

                    checkType1(gameMgr, type, loop, loop2,
                        next_x, next_y,
                        result_x, result_y,
                        slotWidth, slotHeight,
                        infos, notMatchInfos);
                }

                // Gap pattern: the origin and the cell two steps to the right, plus a diagonal
                // cell above or below the middle one. Swapping that diagonal cell into the middle
                // makes three.
                int temp_x = loop + 2;
                int temp_y = loop2;

                if(temp_x < gameMgr.boardWidth)
                {
                    Board temp = gameMgr.board[temp_x, temp_y];
                    if (enableAtLeastMatch(temp))
                    {
                        int neighbor_x = loop + 1;
                        int neighbor_y = loop2;

                        Board neighbor = gameMgr.board[neighbor_x, neighbor_y];

                        if(enableAtLeastMatch(neighbor))
                        {
                            // Only y needs a bounds check; x is in range because loop + 2 already
                            // is.
                            int slotPos = loop + 1;
                            int slotPos2 = loop2 - 1;

                            if (0 <= slotPos2)
                            {
                                checkType2(gameMgr, type, loop, loop2,
                                temp_x, temp_y,
                                slotPos, slotPos2,
                                infos, notMatchInfos);
                            }

                            slotPos = loop + 1;
                            slotPos2 = loop2 + 1;

                            if (slotPos2 < gameMgr.boardHeight)
                            {
                                checkType2(gameMgr, type, loop, loop2,
                                temp_x, temp_y,
                                slotPos, slotPos2,
                                infos, notMatchInfos);
                            }
                        }
                    }
                }

                // The same gap pattern along y, with the diagonal cell to the left or right of the
                // middle.
                temp_x = loop;
                temp_y = loop2 + 2;

                if (temp_y < gameMgr.boardHeight)
                {
                    Board temp = gameMgr.board[temp_x, temp_y];
                    if (enableAtLeastMatch(temp))
                    {
                        int neighbor_x = loop;
                        int neighbor_y = loop2 + 1;

                        Board neighbor = gameMgr.board[neighbor_x, neighbor_y];

                        if (enableAtLeastMatch(neighbor))
                        {
                            // Only x needs a bounds check; y is in range because loop2 + 2 already
                            // is.
                            int slotPos = loop - 1;
                            int slotPos2 = loop2 + 1;

                            if(0 <= slotPos)
                            {
                                checkType2(gameMgr, type, loop, loop2,
                                temp_x, temp_y,
                                slotPos, slotPos2,
                                infos, notMatchInfos);
                            }

                            slotPos = loop + 1;
                            slotPos2 = loop2 + 1;

                            if (slotPos < gameMgr.boardWidth)
                            {
                                checkType2(gameMgr, type, loop, loop2,
                                temp_x, temp_y,
                                slotPos, slotPos2,
                                infos, notMatchInfos);
                            }
                        }
                    }
                }
            }
        }

        // A candidate that changes one cell is preferred. A two-cell change is used only when no
        // single change can make a move.
        if(0 < infos.Count)
        {
            int randomPos = Random.Range(0, infos.Count);
            AtLeastOneSuggestedPiecesInfo info = infos[randomPos];
            // The target is recreated with the origin's piece data and slot number, so it matches
            // the origin.
            gameMgr.board[info.dest_x, info.dest_y].createObject(
                                    gameMgr.board[info.cur_x, info.cur_y].piece.pd, info.type);
        }
        else if(0 < notMatchInfos.Count)
        {
            int randomPos = Random.Range(0, notMatchInfos.Count);
            AtLeastOneSuggestedPiecesNotMatchInfo info = notMatchInfos[randomPos];
            
            // The next cell and the far cell both take the origin's type, so that one swap
            // completes a match.
            gameMgr.board[info.next_x, info.next_y].createObject(
                                    gameMgr.board[info.cur_x, info.cur_y].piece.pd, info.type);
            gameMgr.board[info.dest_x, info.dest_y].createObject(
                                    gameMgr.board[info.cur_x, info.cur_y].piece.pd, info.type);
        }
    }

    /// <summary>
    /// A cell can take part in a pattern only if it is filled and switchable, and its piece is
    /// destructible or special.
    /// </summary>
    bool enableAtLeastMatch(Board board)
    {
        if (!board.isFilled || !board.panel.isSwitchable() || (!board.piece.pd.isDestructible && !board.piece.pd.isSpecial))
            return false;

        return true;
    }

    /// <summary>
    /// One change: the cell at dest takes the type of the piece at cur.
    /// </summary>
    struct AtLeastOneSuggestedPiecesInfo
    {
        public int cur_x;
        public int cur_y;
        public int dest_x;
        public int dest_y;
        public int type;

        public AtLeastOneSuggestedPiecesInfo(int _cur_x, int _cur_y,
                    int _dest_x, int _dest_y, int _type)
        {
            cur_x = _cur_x;
            cur_y = _cur_y;
            dest_x = _dest_x;
            dest_y = _dest_y;
            type = _type;
        }
    }

    /// <summary>
    /// Two changes: the cells at next and dest both take the type of the piece at cur.
    /// </summary>
    struct AtLeastOneSuggestedPiecesNotMatchInfo
    {
        public int cur_x;
        public int cur_y;
        public int next_x;
        public int next_y;
        public int dest_x;
        public int dest_y;
        public int type;

        public AtLeastOneSuggestedPiecesNotMatchInfo(int _cur_x, int _cur_y,
                    int _next_x, int _next_y,
                    int _dest_x, int _dest_y, int _type)
        {
            cur_x = _cur_x;
            cur_y = _cur_y;
            next_x = _next_x;
            next_y = _next_y;
            dest_x = _dest_x;
            dest_y = _dest_y;
            type = _type;
        }
    }

    /// <summary>
    /// The cells cur, next, empty and dest lie in that order on one line. If next already matches
    /// cur, only dest changes, and swapping it with empty lines up three. Otherwise next and dest
    /// both change.
    /// </summary>
    void checkType1(GameManager gameMgr, int slotNum,
                int cur_x, int cur_y,
                int next_x, int next_y,
                int empty_x, int empty_y,
                int dest_x, int dest_y,
                List<AtLeastOneSuggestedPiecesInfo> infos,
                List<AtLeastOneSuggestedPiecesNotMatchInfo> notMatchInfos)
    {
        Board neighbor = gameMgr.board[next_x, next_y];
        Board temp_4 = gameMgr.board[dest_x, dest_y];
        Board temp_5 = gameMgr.board[empty_x, empty_y];

        if(enableAtLeastMatch(neighbor)
            && enableAtLeastMatch(temp_5)
            && enableAtLeastMatch(temp_4))
        { 
            if (neighbor.piece.slotNum == slotNum)
            {
                infos.Add(new AtLeastOneSuggestedPiecesInfo(cur_x, cur_y, dest_x, dest_y, slotNum));
            }
            else
            {

                notMatchInfos.Add(new AtLeastOneSuggestedPiecesNotMatchInfo(cur_x, cur_y,
                                                                        next_x, next_y,
                                                                        dest_x, dest_y, slotNum));
            }
        }
    }

    /// <summary>
    /// next is the cell two steps from cur on the line, and dest is the diagonal cell beside the
    /// gap. The caller has already checked next and the gap, so only dest is checked here. If one
    /// of next or dest already matches cur, the other one changes; if neither matches, both change.
    /// </summary>
    void checkType2(GameManager gameMgr, int slotNum,
                int cur_x, int cur_y,
                int next_x, int next_y,
                int dest_x, int dest_y,
                List<AtLeastOneSuggestedPiecesInfo> infos,
                List<AtLeastOneSuggestedPiecesNotMatchInfo> notMatchInfos)
    {
        Board temp = gameMgr.board[dest_x, dest_y];
        Board neighbor = gameMgr.board[next_x, next_y];

        if(enableAtLeastMatch(temp))
        { 
            if (neighbor.piece.slotNum == slotNum)
            {
                infos.Add(new AtLeastOneSuggestedPiecesInfo(cur_x, cur_y, dest_x, dest_y, slotNum));
            }
            else if (temp.piece.slotNum == slotNum)
            {
                infos.Add(new AtLeastOneSuggestedPiecesInfo(cur_x, cur_y, next_x, next_y, slotNum));
            }
            else
            {
                notMatchInfos.Add(new AtLeastOneSuggestedPiecesNotMatchInfo(cur_x, cur_y, 
                                                                        next_x, next_y,
                                                                        dest_x, dest_y, slotNum));
            }
        }
    }
}
