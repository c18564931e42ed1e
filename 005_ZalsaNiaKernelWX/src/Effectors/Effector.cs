/*
 * Provides an abstract base whose Name is looked up lazily: while no name is stored, reading Name
 * asks GetResources for a ResourceManager built on the runtime type and caches its "$Name" string.
 * A null result is not cached, so the lookup repeats on the next read. Setting Name skips the
 * lookup.
 */
using ZalsaNia.Kernel.SX.Resources;

namespace ZalsaNia.Kernel.WX.Effectors
{
   /// <summary>
   /// Base class for all effector implementations
   /// </summary>
   public abstract class Effector
   {
      protected string name = null;

      public Effector()
      {
      }

      public virtual string Name
      {
         get
         {
            if (this.name == null)
            {
               ResourceManager manager = GetResources();
               this.name = ((System.Resources.ResourceManager)manager).GetString("$Name");
            }
            return this.name;
         }
         set
         {
            this.name = value;
         }
      }

      public virtual ResourceManager GetResources()
      {
         return new ResourceManager(GetType());
      }
   }
}
