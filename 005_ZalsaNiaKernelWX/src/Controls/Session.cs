/*
 * Static Start and End entry points with empty bodies, so calling them has no effect.
 */
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
    static class Session
    {
        public static void Start()
        {
        }

        public static void End()
        {
        }
    }
}
