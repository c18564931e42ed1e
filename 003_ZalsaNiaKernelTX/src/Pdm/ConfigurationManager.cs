/*
 * Provides one shared resource manager for configurations, keyed by a fixed id. It reports a
 * display name that is read once from embedded resources and cached, three project names given as
 * localizable string keys, and no setup directories.
 */
using System;
using System.Text;
using ZalsaNia.Kernel.SX.Resources;
using System.Resources;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.ComponentModel;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.Globalization;
using ZalsaNia.Kernel.TX.Properties;
using ResourceManager = System.Resources.ResourceManager;
using String = System.String;

namespace ZalsaNia.Kernel.TX.Pdm
{
  public class ConfigurationManager : PdmResourceManager
  {
    public ConfigurationManager()
    : base( ConfigurationManager.ConfigurationId )
    {
    }

    public static ConfigurationManager Current { get { return current; } }

    public static readonly Gun ConfigurationId = new Gun( "$ZalsaNia.Kernel.TX.Pdm", "Configurations" );

    /// <summary>
    /// Static field initializers run in textual order, so ConfigurationId above is already set when
    /// this constructor passes it to the base. Moving this line above it would hand the base a null
    /// id.
    /// </summary>
    private static ConfigurationManager current = new ConfigurationManager();

    public override string LocalizedName
    {
      get
      {
        // The name is cached after the first lookup. A lookup that throws stores an empty string,
        // so it is not tried again. A missing key makes GetString return null, so the lookup is
        // repeated on every call.
        if ( localizedName == null )
        {
          ResourceManager lResourceManager = new ResourceManager( typeof( ConfigurationManager ) );
          try
          {
            localizedName = lResourceManager.GetString( "$Name" );
          }
          catch 
          {
            localizedName = String.Empty;
          }
        }
        // A null or empty name falls back to the id's text, so the getter never returns an empty
        // name.
        if ( ( localizedName != null ) && ( localizedName.Length > 0 ) )
        {
          return localizedName;
        }
        return ConfigurationId.ToString();
      }
    }

    public override LocalizableString UserProjectName
    {
      get
      {
        return new LocalizableString( "$ZalsaNia.Kernel.TX.Pdm.MyConfigurations" );
      }
    }

    public override LocalizableString CompanyProjectName
    {
      get
      {
        return new LocalizableString( "$ZalsaNia.Kernel.TX.Pdm.CompanyConfigurations" );
      }
    }

    public override LocalizableString StandardProjectName
    {
      get
      {
        return new LocalizableString( "$ZalsaNia.Kernel.TX.Pdm.StandardConfigurations" );
      }
    }

    public override string[] ResourceProjectSetupDirectories
    {
      get
      {
        // No setup directories are supplied, and the value is null rather than an empty array.
        return null;
      }
    }


    private string localizedName;
  }
}
