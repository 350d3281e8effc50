/*
 * Builds a sliding-tile picture of a text that reassembles itself. Initialize draws the text into
 * a bitmap the size of the area, makes it the shared texture and cuts the area into 20×20 tiles.
 * It then sums each tile's ink and picks one of the densest tiles as the blank, drawn white.
 * Shuffle walks the blank 113 random steps, swapping tile positions and pushing each swap onto a
 * stack. Update pops that stack one pair at a time and slides each pair back, so the text
 * reassembles in reverse shuffle order, while Render draws every tile and then the blank on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using System.Media;

using Font = System.Drawing.Font;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;

namespace QNA
{
    /// <summary>
    /// ボードひな形
    /// </summary>    
    public class Board
    {
        /// <summary>
        ///タイル構造
        /// </summary>
        public class Tile
        {
            /// <summary>
            /// Screen position in pixels. It is changed by SwapLocation and animated by
            /// TilePair.Move, while SrcLocation stays fixed as the tile's window in the texture.
            /// </summary>
            public PointF Location;
            public Point SrcLocation;
            public bool IsWhite;
            /// <summary>
            /// Static, so every tile on every board shares one text texture and one white texture,
            /// and Dispose clears them for all of them at once.
            /// </summary>
            public static Texture Texture;
            public static Texture WhiteTexture;
            public static readonly Size Size = new Size(20, 20);

            public void Draw(Sprite s)
            {
                if (IsWhite)
                {
                    s.Draw2D(WhiteTexture, new Rectangle(SrcLocation, Size), Size, Location, -1);
                }
                else
                {
                    s.Draw2D(Texture, new Rectangle(SrcLocation, Size), Size, Location, -1);
                }
            }
            /// <summary>
            /// Exchanges only the on-screen positions; the caller must also swap the board_ cells
            /// if the grid is to stay in step.
            /// </summary>
            public void SwapLocation(Tile that)
            {
                PointF swap = that.Location;
                that.Location = Location;
                Location = swap;
            }
        }
        /// <summary>
        /// Indexed [column, row]. After Shuffle each cell holds the tile now occupying that grid
        /// slot, not the tile that started there.
        /// </summary>
        private Tile[,] board_;
        private Size grid_;
        /// <summary>
        /// Swaps made by Shuffle, newest on top, so popping them replays the shuffle backwards.
        /// </summary>
        private Stack<TilePair> stack_;
        /// <summary>
        /// The blank tile, which takes part in every pushed pair; it stays white until the stack
        /// empties.
        /// </summary>
        private Tile white_;

        public Board()
        {
            grid_.Width = 8;
            grid_.Height = 8;
        }

        /// <summary>
        /// 盤面を初期化する
        /// </summary>
        public void Initialize(Device device, string text, Font font, RectangleF area)
        {
            Size boardSize = new Size((int)area.Width, (int)area.Height);
            // Integer division drops partial tiles: a 250×130 area gives a 12×6 grid, and the last
            // 10 pixels on each axis are never used.
            grid_.Width = boardSize.Width / Tile.Size.Width;
            grid_.Height = boardSize.Height / Tile.Size.Height;

            board_ = new Tile[grid_.Width, grid_.Height];
            int x = 0, y = 0;
            for (int j = 0; j < grid_.Height; j++)
            {
                for (int i = 0; i < grid_.Width; i++)
                {
                    Tile tile = new Tile();
                    tile.SrcLocation = new Point(x, y);
                    // The tile's home offset inside the area equals its source offset in the
                    // texture, so tiles at home reproduce the bitmap exactly.
                    tile.Location = new PointF(area.X + x, area.Y + y);
                    board_[i, j] = tile;
                    x += Tile.Size.Width;
                }
                x = 0;
                y += Tile.Size.Height;
            }

            // Per-tile sum of alpha over 400 pixels, from 0 to 102000. Because white text is drawn
            // on a transparent bitmap, this measures how much text the tile covers.
            int[,] density = new int[grid_.Width, grid_.Height];
            using (Bitmap bitmap = new Bitmap(boardSize.Width, boardSize.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    StringFormat strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Center;
                    strFormat.LineAlignment = StringAlignment.Center;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(text, font, Brushes.White, new Rectangle(Point.Empty, boardSize), strFormat);
                }
                Tile.Texture = new Texture(device, bitmap, Usage.None, Pool.Managed);
                x = 0; y = 0;
                for (int j = 0; j < grid_.Height; j++)
                {
                    for (int i = 0; i < grid_.Width; i++)
                    {
                        for (int v = y; v < y + Tile.Size.Height; v++)       //縦方向の座標
                        {
                            for (int u = x; u < x + Tile.Size.Width; u++)    //横方向の座標
                            {
                                density[i, j] += bitmap.GetPixel(u, v).A;   //ピクセルを取得
                            }
                        }
                        x += Tile.Size.Width;
                    }
                    x = 0;
                    y += Tile.Size.Height;
                }
            }
            // The white texture is built only while white_ is unset, that is, before the first
            // Shuffle on this board.
            if (white_ == null)
            {
                using (Bitmap bitmap = new Bitmap(1, 1))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                    }
                    Tile.WhiteTexture = new Texture(device, bitmap, Usage.None, Pool.Managed);
                }
            }
            int max = int.MinValue;
            //全タイルの密度から最大のものを探索
            foreach (int i in density)
            {
                max = Math.Max(max, i);
            }
            // Threshold is 80% of the densest tile: if the densest sums to 50000, a tile needs at
            // least 40000. If the text draws nothing, both are 0 and any tile qualifies.
            int minDensity = (max * 8) / 10;  //オフセットとして80%の密度を参照する
            System.Random rnd = new Random();
            int column, row;
            // Retries random cells until one meets the threshold; the densest tile always does, so
            // the loop can end.
            do
            {
                column = rnd.Next(grid_.Width);
                row = rnd.Next(grid_.Height);
            }
            while (density[column, row] < minDensity);  //密度が高いタイルに入るまでループ
            Shuffle(column, row);     //今の位置から、初期位置まで復元するようシャッフルする

        }

        public void Start()
        {
        }

        /// <summary>
        /// 盤面で使われているTextureを解放
        /// </summary>
        public void Dispose()
        {
            if (Tile.Texture != null)
            {
                Tile.Texture.Dispose();
                Tile.Texture = null;
            }
            if (Tile.WhiteTexture != null)
            {
                Tile.WhiteTexture.Dispose();
                Tile.WhiteTexture = null;
            }
        }

        /// <summary>
        /// 現在の状態を更新します
        /// </summary>
        public void Update(float elapsed)
        {
            // Nothing to animate before Shuffle, after the last pair lands, or once Dispose has
            // released the texture.
            if (stack_ == null || stack_.Count == 0 || Tile.Texture == null) { return; }

            // Base speed is 200 pixels per second, and the halvings below slow the last moves.
            // With 3 pairs left the speed is 50, and with 1 left it is 25, so an elapsed 0.1 s
            // moves 2.5 pixels.
            float pxPerSec = Tile.Size.Width * 10;  //1秒あたりの移動量
            float px = elapsed * pxPerSec;
            if (stack_.Count < 8) { px /= 2; }      //スタックが８より少ない時移動量を半分に
            if (stack_.Count < 4) { px /= 2; }      //スタックが４より少ない時さらに半分に
            if (stack_.Count < 2) { px /= 2; }      //スタックが２より少ない時さらに半分に

            // Only the top pair moves per call; once it lands it is popped, and the next call
            // starts on the pair below.
            if (stack_.Peek().Move(px))
            {
                stack_.Pop();
            }
            if (stack_.Count == 0)
            {
                // The last pair has landed, so the blank is back on its starting cell and is drawn
                // as ordinary text again.
                white_.IsWhite = false;
            }
        }

        /// <summary>
        /// タイルを描画する
        /// </summary>
        public void Render(Sprite sprite)
        {
            if (Tile.Texture == null) { return; }
            // The blank is drawn a second time after all tiles so it stays above any tile sliding
            // across it.
            foreach (Tile tile in board_)
            {
                tile.Draw(sprite);
            }
            if (white_ != null)
            {
                white_.Draw(sprite);
            }

        }

        /// <summary>
        /// Shuffling
        /// </summary>
        /// <param name="column">Column of Tile opened first</param>
        /// <param name="row">Row of Tile opened first</param>
        public void Shuffle(int column, int row)
        {
            // Replaces any earlier stack, so pairs left from a previous shuffle are dropped.
            stack_ = new Stack<TilePair>();
            Point pos = new Point(column, row);
            Point cur;
            Random rnd = new Random();
            white_ = GetTile(pos);
            white_.IsWhite = true;

            for (int n = 0; n < 113; n++)
            {
                bool moved;
                do
                {
                    cur = pos;
                    moved = true;

                    // Cases 0 to 3 move the blank left, up, right and down. A move off the grid
                    // sets moved to false and another direction is drawn; consecutive steps may
                    // undo each other.
                    switch (rnd.Next(0, 4))
                    {
                        case 0:
                            if (--cur.X < 0)
                                moved = false;
                            break;
                        case 1:
                            if (--cur.Y < 0)
                                moved = false;
                            break;
                        case 2:
                            if (++cur.X >= grid_.Width)
                                moved = false;
                            break;
                        case 3:
                            if (++cur.Y >= grid_.Height)
                                moved = false;
                            break;
                    }
                }
                while (!moved);

                Tile tileCur = GetTile(pos);
                Tile tileNew = GetTile(cur);
                // Swaps both screen positions and grid cells, then records the pair. TilePair
                // reads the already swapped positions, so its Move slides the tiles back to where
                // they were.
                tileCur.SwapLocation(tileNew);
                SetTile(pos, tileNew);
                SetTile(cur, tileCur);
                stack_.Push(new TilePair(tileCur, tileNew));
                pos = cur;
            }
        }

        /// <summary>
        /// 反転するように戻す
        /// </summary>
        public void Unshuffle()
        {
            // Reverses the newest pair instantly, with no animation and no change to board_.
            if (stack_.Count > 0)
            {
                TilePair pair = stack_.Pop();
                pair.Near.SwapLocation(pair.Far);
            }
        }

        private Tile GetTile(Point pos)
        {
            return board_[pos.X, pos.Y];
        }
        private void SetTile(Point pos, Tile tile)
        {
            board_[pos.X, pos.Y] = tile;
        }
        /// <summary>
        /// One swap between two neighbouring tiles. Near has the smaller coordinate on the axis
        /// where they differ, and Move slides Near forward and Far back until they trade places.
        /// </summary>
        public class TilePair
        {
            private Tile near_;
            private Tile far_;
            private bool horiz_;
            private float nearDest_;
            private float farDest_;

            public Tile Near
            {
                get { return near_; }
            }
            public Tile Far
            {
                get { return far_; }
            }
            public bool Horizontal
            {
                get { return horiz_; }
            }
            public float NearDestination
            {
                get { return nearDest_; }
            }
            public float FarDestination
            {
                get { return farDest_; }
            }

            /// <summary>
            /// Each destination is the partner's position at construction, so Move exchanges the
            /// two positions. Equal locations throw ArgumentException, and tiles sharing X are
            /// treated as a vertical pair.
            /// </summary>
            public TilePair(Tile t1, Tile t2)
            {
                if (t1.Location == t2.Location)
                {
                    throw new ArgumentException();
                }
                if (t1.Location.X == t2.Location.X)
                {
                    if (t1.Location.Y < t2.Location.Y)
                    {
                        near_ = t1;
                        far_ = t2;
                    }
                    else
                    {
                        near_ = t2;
                        far_ = t1;
                    }
                    horiz_ = false;
                    nearDest_ = far_.Location.Y;
                    farDest_ = near_.Location.Y;
                }
                else
                {
                    if (t1.Location.X < t2.Location.X)
                    {
                        near_ = t1;
                        far_ = t2;
                    }
                    else
                    {
                        near_ = t2;
                        far_ = t1;
                    }
                    horiz_ = true;
                    nearDest_ = far_.Location.X;
                    farDest_ = near_.Location.X;
                }
            }

            /// <summary>
            /// Moves the tiles by px in opposite directions and returns true once Near reaches its
            /// destination, snapping both exactly. For example, Near at 100 and Far at 120 with px
            /// 5 take four calls and end at 120 and 100.
            /// </summary>
            public bool Move(float px)
            {
                if (horiz_)
                {
                    near_.Location.X += px;
                    far_.Location.X -= px;
                    if (near_.Location.X >= nearDest_)
                    {
                        near_.Location.X = nearDest_;
                        far_.Location.X = farDest_;
                        return true;
                    }
                }
                else
                {
                    near_.Location.Y += px;
                    far_.Location.Y -= px;
                    if (near_.Location.Y >= nearDest_)
                    {
                        near_.Location.Y = nearDest_;
                        far_.Location.Y = farDest_;
                        return true;
                    }
                }
                return false;
            }
        }
    }

}
