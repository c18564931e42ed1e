/*
 * Hands out one cached GDI+ pen per named color, each built once from the matching Colors value
 * when the class is initialized. Every property getter follows the same three steps: it calls
 * Renderer.CheckGdiCrossThreading, writes the Colors value back into the cached pen's Color, and
 * then returns that same instance. Because every caller of a color shares one Pen object, a Color
 * change made by a caller is undone on the next get. Other settings such as Width or DashStyle
 * stay as the last caller left them. Disposing a returned pen leaves the cached instance disposed
 * for every later caller.
 */
using System.Drawing;
using SD = System.Drawing;

namespace ZalsaNia.Kernel.WX.Drawing
{
    /// <summary>
    /// Inside this namespace the name Pens resolves to this class rather than System.Drawing.Pens,
    /// so code here that wants the framework's pens has to qualify them, for example as SD.Pens.
    /// </summary>
    public static class Pens
    {
        #region White pen

        /// <summary>
        /// Created once during type initialization with the default width of 1, and kept for the
        /// life of the process.
        /// </summary>
        static SD.Pen white = new SD.Pen(Colors.White);
        static public SD.Pen White
        {
            get
            {
                // Runs on every get, not only the first, and always before the shared pen is
                // written to or returned.
                Renderer.CheckGdiCrossThreading();
                // Restores the color each time: if a caller ran Pens.White.Color = Color.Red, the
                // next Pens.White get turns that same object back to Colors.White.
                white.Color = Colors.White;
                return white;
            }
        }
        #endregion

        #region Gray pen

        /// <summary>
        /// Same pattern as white: a single instance shared by every caller of Gray, with no
        /// per-call allocation.
        /// </summary>
        static SD.Pen gray = new SD.Pen(Colors.Gray);
        static public SD.Pen Gray
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                gray.Color = Colors.Gray;
                // Returns the cached object, not a copy, so two callers holding Gray see each
                // other's Width changes. A caller that needs a different width without affecting
                // others has to make its own pen, for example with Clone().
                return gray;
            }
        }
        #endregion

        #region Black pen

        static SD.Pen black = new SD.Pen(Colors.Black);
        static public SD.Pen Black
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                // Only Color is reset here. If a caller sets Width to 3 on the pen from Black, the
                // next Black get still returns a 3-wide pen.
                black.Color = Colors.Black;
                return black;
            }
        }
        #endregion

        #region Pink pen

        static SD.Pen pink = new SD.Pen(Colors.Pink);
        static public SD.Pen Pink
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                pink.Color = Colors.Pink;
                // The reset color and the returned object stay tied together only until the caller
                // modifies it again, so the color holds for the current use, not beyond it.
                return pink;
            }
        }
        #endregion

        #region Red pen

        static SD.Pen red = new SD.Pen(Colors.Red);
        static public SD.Pen Red
        {
            get
            {
                // The check call comes before the Color write, so whatever the check does on a
                // failing call happens before the shared pen is changed.
                Renderer.CheckGdiCrossThreading();
                red.Color = Colors.Red;
                return red;
            }
        }
        #endregion

        #region Orange pen

        static SD.Pen orange = new SD.Pen(Colors.Orange);
        static public SD.Pen Orange
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                orange.Color = Colors.Orange;
                return orange;
            }
        }
        #endregion

        #region Yellow pen

        static SD.Pen yellow = new SD.Pen(Colors.Yellow);
        static public SD.Pen Yellow
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                yellow.Color = Colors.Yellow;
                return yellow;
            }
        }
        #endregion

        #region Green pen

        static SD.Pen green = new SD.Pen(Colors.Green);
        static public SD.Pen Green
        {
            get
            {
                // The order check, reset, return matches every other getter here; keeping it the
                // same avoids one color behaving differently from the rest.
                Renderer.CheckGdiCrossThreading();
                green.Color = Colors.Green;
                return green;
            }
        }
        #endregion

        #region Cyan pen

        static SD.Pen cyan = new SD.Pen(Colors.Cyan);
        static public SD.Pen Cyan
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                cyan.Color = Colors.Cyan;
                return cyan;
            }
        }
        #endregion

        #region Blue pen

        static SD.Pen blue = new SD.Pen(Colors.Blue);
        static public SD.Pen Blue
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                blue.Color = Colors.Blue;
                return blue;
            }
        }
        #endregion

        #region Violet pen

        static SD.Pen violet = new SD.Pen(Colors.Violet);
        static public SD.Pen Violet
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                violet.Color = Colors.Violet;
                return violet;
            }
        }
        #endregion

        #region Magenta pen

        static SD.Pen magenta = new SD.Pen(Colors.Magenta);
        static public SD.Pen Magenta
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                magenta.Color = Colors.Magenta;
                return magenta;
            }
        }
        #endregion

        #region LightYellow pen

        /// <summary>
        /// Light and dark variants follow the same one-pen-per-color rule. No pen is shared between
        /// two color names, so resetting LightYellow never changes Yellow.
        /// </summary>
        static SD.Pen lightYellow = new SD.Pen(Colors.LightYellow);
        static public SD.Pen LightYellow
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                lightYellow.Color = Colors.LightYellow;
                return lightYellow;
            }
        }
        #endregion

        #region LightGreen pen

        static SD.Pen lightGreen = new SD.Pen(Colors.LightGreen);
        static public SD.Pen LightGreen
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                lightGreen.Color = Colors.LightGreen;
                return lightGreen;
            }
        }
        #endregion

        #region LightBlue pen

        static SD.Pen lightBlue = new SD.Pen(Colors.LightBlue);
        static public SD.Pen LightBlue
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                lightBlue.Color = Colors.LightBlue;
                return lightBlue;
            }
        }
        #endregion

        #region LightGray pen

        static SD.Pen lightGray = new SD.Pen(Colors.LightGray);
        static public SD.Pen LightGray
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                lightGray.Color = Colors.LightGray;
                return lightGray;
            }
        }
        #endregion

        #region DarkGreen pen

        static SD.Pen darkGreen = new SD.Pen(Colors.DarkGreen);
        static public SD.Pen DarkGreen
        {
            get
            {
                // Each get calls the check again even for a pen fetched moments earlier, so
                // repeated use in a loop repeats the call on each pass.
                Renderer.CheckGdiCrossThreading();
                darkGreen.Color = Colors.DarkGreen;
                return darkGreen;
            }
        }
        #endregion

        #region DarkCyan pen

        static SD.Pen darkCyan = new SD.Pen(Colors.DarkCyan);
        static public SD.Pen DarkCyan
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                darkCyan.Color = Colors.DarkCyan;
                return darkCyan;
            }
        }
        #endregion

        #region DarkBlue pen

        static SD.Pen darkBlue = new SD.Pen(Colors.DarkBlue);
        static public SD.Pen DarkBlue
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                darkBlue.Color = Colors.DarkBlue;
                // The returned reference equals every earlier DarkBlue result, so comparing two
                // results with ReferenceEquals gives true.
                return darkBlue;
            }
        }
        #endregion

        #region DarkGray pen

        static SD.Pen darkGray = new SD.Pen(Colors.DarkGray);
        static public SD.Pen DarkGray
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                darkGray.Color = Colors.DarkGray;
                return darkGray;
            }
        }
        #endregion

        #region YellowGreen pen

        static SD.Pen yellowGreen = new SD.Pen(Colors.YellowGreen);
        static public SD.Pen YellowGreen
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                yellowGreen.Color = Colors.YellowGreen;
                return yellowGreen;
            }
        }
        #endregion

        #region RoyalBlue pen

        /// <summary>
        /// Created from Colors.RoyalBlue at initialization. The getter re-reads Colors.RoyalBlue on
        /// every call, so the pen always carries whatever that member yields at the time of the
        /// get.
        /// </summary>
        static SD.Pen royalBlue = new SD.Pen(Colors.RoyalBlue);
        static public SD.Pen RoyalBlue
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                royalBlue.Color = Colors.RoyalBlue;
                return royalBlue;
            }
        }
        #endregion

        #region OrangeRed pen

        static SD.Pen orangeRed = new SD.Pen(Colors.OrangeRed);
        static public SD.Pen OrangeRed
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                orangeRed.Color = Colors.OrangeRed;
                return orangeRed;
            }
        }
        #endregion

        #region DarkOrange pen

        static SD.Pen darkOrange = new SD.Pen(Colors.DarkOrange);
        static public SD.Pen DarkOrange
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                darkOrange.Color = Colors.DarkOrange;
                return darkOrange;
            }
        }
        #endregion

        #region WhiteSmoke pen

        static SD.Pen whiteSmoke = new SD.Pen(Colors.WhiteSmoke);
        static public SD.Pen WhiteSmoke
        {
            get
            {
                // WhiteSmoke gets no special handling even though it is nearly white; it is a
                // separate pen from White and is reset independently.
                Renderer.CheckGdiCrossThreading();
                whiteSmoke.Color = Colors.WhiteSmoke;
                return whiteSmoke;
            }
        }
        #endregion

        #region MediumVioletRed pen

        static SD.Pen mediumVioletRed = new SD.Pen(Colors.MediumVioletRed);
        static public SD.Pen MediumVioletRed
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                mediumVioletRed.Color = Colors.MediumVioletRed;
                return mediumVioletRed;
            }
        }
        #endregion

        #region DeepSkyBlue pen

        /// <summary>
        /// The last of the cached pens. Adding a color means adding a field and a getter in this
        /// same shape, with the check call and the Color reset placed before the return.
        /// </summary>
        static SD.Pen deepSkyBlue = new SD.Pen(Colors.DeepSkyBlue);
        static public SD.Pen DeepSkyBlue
        {
            get
            {
                Renderer.CheckGdiCrossThreading();
                deepSkyBlue.Color = Colors.DeepSkyBlue;
                // All static field initializers complete before any static member is first used,
                // so every pen declared above exists by the time this or any other getter reads
                // its field.
                return deepSkyBlue;
            }
        }
        #endregion
    }
}
