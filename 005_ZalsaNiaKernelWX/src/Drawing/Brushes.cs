/*
 * Hands out one cached SolidBrush per named color, each filled from the matching Colors property,
 * which reads the current theme. The static constructor creates every brush once. After that, each
 * getter calls Renderer.CheckGdiCrossThreading, overwrites the cached brush's Color with the
 * current Colors value, and returns that same instance. A theme change is therefore picked up on
 * the next get without allocating a new brush, but every caller of a given property receives one
 * object held in a plain static field. Transparent is the exception: it forwards to
 * System.Drawing.Brushes.Transparent with neither the check nor the refresh.
 */
using System.Drawing;

namespace ZalsaNia.Kernel.WX.Drawing
{
  /// <summary>
  /// Expose predefined brushes as System.Drawing.SolidBrush. 
  /// Note that brushes are thread-specific so there can not be brush instances between different threads.
  /// </summary>
  public static class Brushes
  {
    /// <summary>
    /// One brush per exposed color, created in the static constructor and never replaced. Getters
    /// change its Color in place, so callers must treat the returned object as shared, must not
    /// dispose it, and must not rely on its color after a later get of the same property.
    /// </summary>
    private static SolidBrush white;
    private static SolidBrush gray;
    private static SolidBrush black;
    private static SolidBrush pink;
    private static SolidBrush red;
    private static SolidBrush orange;
    private static SolidBrush yellow;
    private static SolidBrush green;
    private static SolidBrush cyan;
    private static SolidBrush blue;
    private static SolidBrush violet;
    private static SolidBrush magenta;
    private static SolidBrush lightYellow;
    private static SolidBrush lightGreen;
    private static SolidBrush lightBlue;
    private static SolidBrush lightGray;
    private static SolidBrush darkGreen;
    private static SolidBrush darkCyan;
    private static SolidBrush darkBlue;
    private static SolidBrush darkGray;
    private static SolidBrush yellowGreen;
    private static SolidBrush royalBlue;
    private static SolidBrush orangeRed;
    private static SolidBrush darkOrange;
    private static SolidBrush whiteSmoke;
    private static SolidBrush mediumVioletRed;
    private static SolidBrush deepSkyBlue;

    /// <summary>
    /// Runs once before Brushes is first used and performs one Colors lookup for each of the 27
    /// fields. The colors assigned here only last until the first get of each property, since every
    /// getter overwrites them.
    /// </summary>
    static Brushes()
      {
      // Colors.White yields the kernel's own Color type while SolidBrush takes
      // System.Drawing.Color, so a conversion to System.Drawing.Color is applied at each of these
      // constructor calls and at every getter assignment below.
      white = new SolidBrush(Colors.White);  
      gray = new SolidBrush(Colors.Gray);    
      black = new SolidBrush(Colors.Black);   
      pink = new SolidBrush(Colors.Pink);    
      red = new SolidBrush(Colors.Red);     
      orange = new SolidBrush(Colors.Orange);  
      yellow = new SolidBrush(Colors.Yellow);  
      green = new SolidBrush(Colors.Green);  
      cyan = new SolidBrush(Colors.Cyan);     
      blue = new SolidBrush(Colors.Blue);     
      violet = new SolidBrush(Colors.Violet);    
      magenta = new SolidBrush(Colors.Magenta);  
      lightYellow = new SolidBrush(Colors.LightYellow);
      lightGreen = new SolidBrush(Colors.LightGreen); 
      lightBlue = new SolidBrush(Colors.LightBlue);  
      lightGray = new SolidBrush(Colors.LightGray);  
      darkGreen = new SolidBrush(Colors.DarkGreen);  
      darkCyan = new SolidBrush(Colors.DarkCyan);  
      darkBlue = new SolidBrush(Colors.DarkBlue);  
      darkGray = new SolidBrush(Colors.DarkGray);  
      yellowGreen = new SolidBrush(Colors.YellowGreen); 
      royalBlue = new SolidBrush(Colors.RoyalBlue);  
      orangeRed = new SolidBrush(Colors.OrangeRed);  
      darkOrange = new SolidBrush(Colors.DarkOrange);  
      whiteSmoke = new SolidBrush(Colors.WhiteSmoke);  
      mediumVioletRed = new SolidBrush(Colors.MediumVioletRed); 
      deepSkyBlue = new SolidBrush(Colors.DeepSkyBlue);  
      }

    /// <summary>
    /// Not cached or refreshed from the theme here, and typed as Brush rather than SolidBrush; it
    /// returns the framework's transparent brush and skips the cross-thread check.
    /// </summary>
    public static System.Drawing.Brush Transparent => System.Drawing.Brushes.Transparent;   

    public static SolidBrush White
    {
      get
        { 
        // Called before the shared brush is modified, so whatever it enforces about the calling
        // thread takes effect before any state changes.
        Renderer.CheckGdiCrossThreading(); 
        // Reapplies the current theme color on every get. For example, if the theme's color_white
        // entry changes after startup, the next White access returns the same brush object, now
        // painting with the new color, and a caller still holding the earlier reference sees that
        // change too.
        white.Color = Colors.White; 
        // Returns the cached instance, not a copy.
        return white;
        }
    }

    public static SolidBrush Gray
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        gray.Color = Colors.Gray;
        return gray;
        }
    }

    public static SolidBrush Black
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        black.Color = Colors.Black;
        return black;
        }
    }

    public static SolidBrush Pink
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        pink.Color = Colors.Pink;
        return pink;
        }
    }

    public static SolidBrush Red
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        red.Color = Colors.Red;
        return red;
        }
    }

    public static SolidBrush Orange
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        orange.Color = Colors.Orange;
        return orange;
        }
    }

    public static SolidBrush Yellow
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        yellow.Color = Colors.Yellow;
        return yellow;
        }
    }

    public static SolidBrush Green
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        green.Color = Colors.Green;
        return green;
        }
    }

    public static SolidBrush Cyan
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        cyan.Color = Colors.Cyan;
        return cyan;
        }
    }

    public static SolidBrush Blue
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        blue.Color = Colors.Blue;
        return blue;
        }
    }

    public static SolidBrush Violet
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        violet.Color = Colors.Violet;
        return violet;
        }
    }

    public static SolidBrush Magenta
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        magenta.Color = Colors.Magenta;
        return magenta;
        }
    }

    public static SolidBrush LightYellow
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        lightYellow.Color = Colors.LightYellow;
        return lightYellow;
        }
    }

    public static SolidBrush LightGreen
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        lightGreen.Color = Colors.LightGreen;
        return lightGreen;
        }
    }

    /// <summary>
    /// Same check, refresh and return sequence as every other color property; only the indentation
    /// differs.
    /// </summary>
    public static SolidBrush LightBlue
    {
        get
        {
            Renderer.CheckGdiCrossThreading();
            lightBlue.Color = Colors.LightBlue;
            return lightBlue;
        }
    }

    public static SolidBrush LightGray
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        lightGray.Color = Colors.LightGray;
        return lightGray;
        }
    }

    public static SolidBrush DarkGreen
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        darkGreen.Color = Colors.DarkGreen;
        return darkGreen;
        }
    }

    public static SolidBrush DarkCyan
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        darkCyan.Color = Colors.DarkCyan;
        return darkCyan;
        }
    }

    public static SolidBrush DarkBlue
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        darkBlue.Color = Colors.DarkBlue;
        return darkBlue;
        }
    }

    public static SolidBrush DarkGray
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        darkGray.Color = Colors.DarkGray;
        return darkGray;
        }
    }

    public static SolidBrush YellowGreen
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        yellowGreen.Color = Colors.YellowGreen;
        return yellowGreen;
        }
    }

    public static SolidBrush RoyalBlue
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        royalBlue.Color = Colors.RoyalBlue;
        return royalBlue;
        }
    }

    public static SolidBrush OrangeRed
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        orangeRed.Color = Colors.OrangeRed;
        return orangeRed;
        }
    }

    public static SolidBrush DarkOrange
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        darkOrange.Color = Colors.DarkOrange;
        return darkOrange;
        }
    }

    public static SolidBrush WhiteSmoke
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        whiteSmoke.Color = Colors.WhiteSmoke;
        return whiteSmoke;
        }
    }

    public static SolidBrush MediumVioletRed
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        mediumVioletRed.Color = Colors.MediumVioletRed;
        return mediumVioletRed;
        }
    }

    /// <summary>
    /// Last of the 27 cached brushes. A new color needs a field, an assignment in the static
    /// constructor, a getter following this pattern, and a matching Colors property.
    /// </summary>
    public static SolidBrush DeepSkyBlue
    { 
      get
        { 
        Renderer.CheckGdiCrossThreading(); 
        deepSkyBlue.Color = Colors.DeepSkyBlue;
        return deepSkyBlue;
        }
    }
  }
}
