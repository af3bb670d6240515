/*
 * Keeps at least one move on the board when the supplied search finds no suggested pieces, by
 * copying one piece's data and type onto one or two other cells. check scans each filled,
 * switchable cell and tries every window that fits on the board: straight lines of four cells
 * (checkType1) and L-shaped trios (checkType2). Both add candidates to two lists: infos for cases
 * that need one cell rewritten and notMatchInfos for cases that need two. A random entry from
 * infos is applied if there is one, otherwise one from notMatchInfos. enableAtLeastMatch decides
 * which cells a window may use.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtLeastOneSuggestedPieces
{
    /// <summary>
    /// Returns without touching the board when findSuggestedPieces yields any piece. Otherwise the
    /// whole grid is scanned before any change is made, so all candidates come from the unmodified
    /// board and at most one is applied.
    /// </summary>
    public void check(GameManager gameMgr, System.Func<List<GameObject>> findSuggestedPieces)
    {
        List<GameObject> suggested = findSuggestedPieces();
        if (0 < suggested.Count)
            return;

        List<AtLeastOneSuggestedPiecesInfo> infos
            = new List<AtLeastOneSuggestedPiecesInfo>();

        List<AtLeastOneSuggestedPiecesNotMatchInfo> notMatchInfos
    = new List<AtLeastOneSuggestedPiecesNotMatchInfo>();

        for (int x = 0; x < gameMgr.boardWidth; ++x)
        {
            for (int y = 0; y < gameMgr.boardHeight; ++y)
            {
                Board board = gameMgr.board[x, y];
                // The source cell only has to be filled and switchable; unlike the other cells of
                // a window, it need not be destructible or special.
                if (!board.isFilled || !board.panel.isSwitchable()) continue;

                // The source piece's slotNum is the type that gets copied into the chosen cells.
                int type = board.piece.slotNum;

                // Right-hand straight window: next is x+1, empty is x+2, dest is x+3. For x = 2 on
                // a board 6 wide, dest_x = 5 fits; at x = 3, dest_x = 6 fails and the window is
                // skipped.
                int dest_x = x + 3;
                int dest_y = y;
                if (dest_x < gameMgr.boardWidth)
                {
                    int next_x = x + 1;
                    int next_y = y;

                    int empty_x = x + 2;
                    int empty_y = y;

                    checkType1(gameMgr, type, x, y,
                        next_x, next_y,
                        empty_x, empty_y,
                        dest_x, dest_y,
                        infos, notMatchInfos);
                }

                // The same pattern mirrored to the left; x - 3 must not be negative.
                dest_x = x - 3;
                dest_y = y;
                if (0 <= dest_x)
                {
                    int next_x = x - 1;
                    int next_y = y;

                    int empty_x = x - 2;
                    int empty_y = y;

                    checkType1(gameMgr, type, x, y,
                        next_x, next_y,
                        empty_x, empty_y,
                        dest_x, dest_y,
                        infos, notMatchInfos);
                }

                // The vertical straight windows use the same layout along y, first toward larger y
                // and then toward smaller y.
                dest_x = x;
                dest_y = y + 3;
                if (dest_y < gameMgr.boardHeight)
                {
                    int next_x = x;
                    int next_y = y + 1;

                    int empty_x = x;
                    int empty_y = y + 2;

                    checkType1(gameMgr, type, x, y,
                        next_x, next_y,
                        empty_x, empty_y,
                        dest_x, dest_y,
                        infos, notMatchInfos);
                }

                dest_x = x;
                dest_y = y - 3;
                if (0 <= dest_y)
                {
                    int next_x = x;
                    int next_y = y - 1;

                    int empty_x = x;
                    int empty_y = y - 2;

                    checkType1(gameMgr, type, x, y,
                        next_x, next_y,
                        empty_x, empty_y,
                        dest_x, dest_y,
                        infos, notMatchInfos);
                }

                // L-shaped windows: the far cell is two steps away and the middle cell between
                // them must also be usable. A side cell next to the middle on either side is then
                // tried. Only the directions toward larger x and larger y are scanned.
                int far_x = x + 2;
                int far_y = y;

                if(far_x < gameMgr.boardWidth)
                {
                    Board far = gameMgr.board[far_x, far_y];
                    if (enableAtLeastMatch(far))
                    {
                        int neighbor_x = x + 1;
                        int neighbor_y = y;

                        Board neighbor = gameMgr.board[neighbor_x, neighbor_y];

                        if(enableAtLeastMatch(neighbor))
                        {
                            // Only y needs a bounds check; x is in range because x + 2 already
                            // is.
                            int side_x = x + 1;
                            int side_y = y - 1;

                            if (0 <= side_y)
                            {
                                // far is passed as next and side as dest, so checkType2 compares
                                // far with the source type first.
                                checkType2(gameMgr, type, x, y,
                                far_x, far_y,
                                side_x, side_y,
                                infos, notMatchInfos);
                            }

                            side_x = x + 1;
                            side_y = y + 1;

                            if (side_y < gameMgr.boardHeight)
                            {
                                checkType2(gameMgr, type, x, y,
                                far_x, far_y,
                                side_x, side_y,
                                infos, notMatchInfos);
                            }
                        }
                    }
                }

                // Vertical counterpart: far is (x, y+2), the middle is (x, y+1), and the sides are
                // (x-1, y+1) and (x+1, y+1).
                far_x = x;
                far_y = y + 2;

                if (far_y < gameMgr.boardHeight)
                {
                    Board far = gameMgr.board[far_x, far_y];
                    if (enableAtLeastMatch(far))
                    {
                        int neighbor_x = x;
                        int neighbor_y = y + 1;

                        Board neighbor = gameMgr.board[neighbor_x, neighbor_y];

                        if (enableAtLeastMatch(neighbor))
                        {
                            // Only x needs a bounds check; y is in range because y + 2 already
                            // is.
                            int side_x = x - 1;
                            int side_y = y + 1;

                            if(0 <= side_x)
                            {
                                checkType2(gameMgr, type, x, y,
                                far_x, far_y,
                                side_x, side_y,
                                infos, notMatchInfos);
                            }

                            side_x = x + 1;
                            side_y = y + 1;

                            if (side_x < gameMgr.boardWidth)
                            {
                                checkType2(gameMgr, type, x, y,
                                far_x, far_y,
                                side_x, side_y,
                                infos, notMatchInfos);
                            }
                        }
                    }
                }
            }
        }

        // Single-cell candidates take priority. Random.Range with int bounds excludes the upper
        // bound, so the index stays inside the list. If both lists are empty, the board is left
        // unchanged.
        if(0 < infos.Count)
        {
            int randomPos = Random.Range(0, infos.Count);
            AtLeastOneSuggestedPiecesInfo info = infos[randomPos];
            // Replaces dest with a new object built from the source piece's pd and type.
            gameMgr.board[info.dest_x, info.dest_y].createObject(
                                    gameMgr.board[info.cur_x, info.cur_y].piece.pd, info.type);
        }
        else if(0 < notMatchInfos.Count)
        {
            int randomPos = Random.Range(0, notMatchInfos.Count);
            AtLeastOneSuggestedPiecesNotMatchInfo info = notMatchInfos[randomPos];
            
            // Both next and dest receive the source's data, so together with the source they give
            // the window three pieces of one type.
            gameMgr.board[info.next_x, info.next_y].createObject(
                                    gameMgr.board[info.cur_x, info.cur_y].piece.pd, info.type);
            gameMgr.board[info.dest_x, info.dest_y].createObject(
                                    gameMgr.board[info.cur_x, info.cur_y].piece.pd, info.type);
        }
    }

    /// <summary>
    /// A cell is usable in a window only when it is filled, its panel is switchable, and its piece
    /// is destructible or special; failing any one of these makes it unusable.
    /// </summary>
    bool enableAtLeastMatch(Board board)
    {
        if (!board.isFilled || !board.panel.isSwitchable() || (!board.piece.pd.isDestructible && !board.piece.pd.isSpecial))
            return false;

        return true;
    }

    /// <summary>
    /// Candidate needing one rewrite: the source cell whose pd is copied, the cell to overwrite,
    /// and the type to give it.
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
    /// Candidate needing two rewrites: both next and dest are overwritten with the source's pd and
    /// type.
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
    /// Straight window of four cells: cur, next, empty, dest. The three cells other than cur must
    /// all be usable, or nothing is added. If next already has the source type, only dest is
    /// recorded for rewriting; otherwise next and dest both are. The empty cell's type is never
    /// compared.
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
        Board dest = gameMgr.board[dest_x, dest_y];
        Board empty = gameMgr.board[empty_x, empty_y];

        if(enableAtLeastMatch(neighbor)
            && enableAtLeastMatch(empty)
            && enableAtLeastMatch(dest))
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
    /// L window where next is the far cell and dest is the side cell. Only dest is tested for
    /// usability here, because check already tested far and the middle. If far matches the source
    /// type, side is recorded for rewriting; else if side matches, far is; otherwise both are.
    /// </summary>
    void checkType2(GameManager gameMgr, int slotNum,
                int cur_x, int cur_y,
                int next_x, int next_y,
                int dest_x, int dest_y,
                List<AtLeastOneSuggestedPiecesInfo> infos,
                List<AtLeastOneSuggestedPiecesNotMatchInfo> notMatchInfos)
    {
        Board dest = gameMgr.board[dest_x, dest_y];
        Board neighbor = gameMgr.board[next_x, next_y];

        if(enableAtLeastMatch(dest))
        { 
            if (neighbor.piece.slotNum == slotNum)
            {
                infos.Add(new AtLeastOneSuggestedPiecesInfo(cur_x, cur_y, dest_x, dest_y, slotNum));
            }
            else if (dest.piece.slotNum == slotNum)
            {
                // The roles are swapped here: next (far) becomes the cell to overwrite, because
                // side already has the source type.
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
