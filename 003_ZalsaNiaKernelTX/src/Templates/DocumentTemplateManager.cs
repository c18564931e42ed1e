/*
 * Provides the PDM resource manager for document templates under a fixed Gun id, and maps each
 * TemplateAssociation value to the UniversalPropertyDefinition that stores it. A single shared
 * instance is exposed through Current. Its LocalizedName is read lazily from this type's resources
 * and falls back to the id text. Its setup directories are found under the install directory's
 * Templates folder by the current UI culture name. The static helpers convert between associations
 * and property definitions in both directions and test whether a name is one of their full names.
 * The list property, the switch and the if chain cover the same fifteen associations and must be
 * kept in step.
 */
using System;
using System.Text;
using System.Resources;
using System.Threading;
using System.IO;

using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.SX.Collections.Generic;
using Directory = System.IO.Directory;

namespace ZalsaNia.Kernel.TX.Templates
{
    /// <summary>
    /// Manage documents templates
    /// </summary>
    public class DocumentTemplateManager : PdmResourceManager
    {
        /// <summary>The class Id.</summary>
        public static readonly Gun DocumentTemplateId = new Gun("$ZalsaNia.Kernel.TX.Templates","DocumentTemplates");

        /// <summary>The class Id.</summary>
        public static readonly Gun DrillingCurrentTemplateId = new Gun("$ZalsaNia.Cad.Design.DB.Drillings.Templates","CurrentTemplate");

        /// <summary>
        /// Cache for LocalizedName: null means the resources have not been queried yet, and an
        /// empty string records a failed lookup.
        /// </summary>
        private string localizedName = null;
        /// <summary>
        /// Created during type initialization; this is the instance other code reaches through
        /// Current.
        /// </summary>
        private static DocumentTemplateManager current = new DocumentTemplateManager();

        /// <summary>
        /// Text of DocumentTemplateId, used as the fallback display name.
        /// </summary>
        public static string DocumentTemplates
        {
            get
            {
                return DocumentTemplateId.ToString();
            }
        }

        /// <summary>
        /// current
        /// </summary>
        public static DocumentTemplateManager Current
        {
            get { return DocumentTemplateManager.current; }
        }

        /// <summary>
        /// DocumentTemplateManager
        /// </summary>
        public DocumentTemplateManager()
            : base(DocumentTemplateId)
        {
        }

        #region PdmResourceManager members
        /// <summary>
        /// LocalizedName in the current culture
        /// </summary>
        public override string LocalizedName
        {
            get {
                // The lookup runs only while the cache is null. If GetString returns null without
                // throwing, the field stays null and the lookup is repeated on the next read.
                if (localizedName == null)
                {
                    // ResourceManager(Type) looks up resources named after this type in its
                    // assembly.
                    ResourceManager rm = new ResourceManager(typeof(DocumentTemplateManager));
                    try
                    {
                        localizedName = rm.GetString("$Name");
                    }
                    catch
                    {
                        // Any failure, such as missing resources, is stored as empty so later
                        // reads don't query again.
                        localizedName = string.Empty;
                    }
                }
                // Both null and empty fall back to the Gun id text.
                if (string.IsNullOrEmpty(localizedName))
                    return DocumentTemplates;
                return localizedName;
            }
        }

        /// <summary>
        /// ResourceProjectSetupDirectories
        /// </summary>
        public override string[] ResourceProjectSetupDirectories
        {
            get
            {
                // Outside client mode no setup directories are offered.
                if (PdmClientStore.ClientMode != PdmClientMode.Client)
                    return null;
                // With UI culture "fr-FR" the pattern is "*fr-FR*", which matches every directory
                // at any depth below Templates whose name contains that culture name.
                string cultureFilter = "*" + Thread.CurrentThread.CurrentUICulture.Name + "*";
                try
                {
                    return Directory.GetDirectories(ZalsaNia.Kernel.SX.IO.Path.InstallDirectory + "\\Templates", cultureFilter, System.IO.SearchOption.AllDirectories);
                }
                catch
                {
                    // A missing folder, access errors or any other exception give null, the same
                    // result as outside client mode.
                    return null;
                }
            }
        }
        #endregion PdmResourceManager members

        /// <summary>
        /// Get the TemplateAssociation UniversalPropertyDefinitions
        /// </summary>
        public static List<UniversalPropertyDefinition> TemplateAssociationUniversalProperties
        {
            get
            {
                // A new list is built on each read, so a caller may change it without affecting
                // others. Its order matches the switch in
                // GetTemplateAssociationPropertyDefinition.
                List<UniversalPropertyDefinition> ret = new List<UniversalPropertyDefinition>();
                ret.Add(UniversalPropertyDefinitions.ExtrudedBarTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.DerivationTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.MirrorTemplateAssociation);

                ret.Add(UniversalPropertyDefinitions.PartialPartTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.BaseShapeTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.InsertTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.PlateTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.AnglePinTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.SlideTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.PinTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.BaffleTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.CoreCavityBlockTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.ElectrodeTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.LaminateTemplateAssociation);
                ret.Add(UniversalPropertyDefinitions.PlasticSprueTemplateAssociation);
                return ret;
            }
        }

        /// <summary>
        /// Gets the property definition corresponding to a template association.
        /// </summary>
        /// <exception cref="Exception">Invalid template association</exception>
        public static UniversalPropertyDefinition GetTemplateAssociationPropertyDefinition(TemplateAssociation inTemplateAssociation)
        {
            UniversalPropertyDefinition ret;
            // Forward mapping from association to property definition; GetTemplateAssociation is
            // its inverse.
            switch (inTemplateAssociation)
            {
                case TemplateAssociation.ExtrudedBar:
                    ret = UniversalPropertyDefinitions.ExtrudedBarTemplateAssociation;
                    break;
                case TemplateAssociation.Derivation:
                    ret = UniversalPropertyDefinitions.DerivationTemplateAssociation;
                    break;
                case TemplateAssociation.Mirror:
                    ret = UniversalPropertyDefinitions.MirrorTemplateAssociation;
                    break;

                case TemplateAssociation.PartialPart:
                    ret = UniversalPropertyDefinitions.PartialPartTemplateAssociation;
                    break;
                case TemplateAssociation.BaseShape:
                    ret = UniversalPropertyDefinitions.BaseShapeTemplateAssociation;
                    break;
                case TemplateAssociation.Insert:
                    ret = UniversalPropertyDefinitions.InsertTemplateAssociation;
                    break;
                case TemplateAssociation.Plate:
                    ret = UniversalPropertyDefinitions.PlateTemplateAssociation;
                    break;
                case TemplateAssociation.AnglePin:
                    ret = UniversalPropertyDefinitions.AnglePinTemplateAssociation;
                    break;
                case TemplateAssociation.Slide:
                    ret = UniversalPropertyDefinitions.SlideTemplateAssociation;
                    break;
                case TemplateAssociation.Pin:
                    ret = UniversalPropertyDefinitions.PinTemplateAssociation;
                    break;
                case TemplateAssociation.Baffle:
                    ret = UniversalPropertyDefinitions.BaffleTemplateAssociation;
                    break;
                case TemplateAssociation.CoreCavityBlock:
                    ret = UniversalPropertyDefinitions.CoreCavityBlockTemplateAssociation;
                    break;
                case TemplateAssociation.Electrode:
                    ret = UniversalPropertyDefinitions.ElectrodeTemplateAssociation;
                    break;
                case TemplateAssociation.Laminate:
                    ret = UniversalPropertyDefinitions.LaminateTemplateAssociation;
                    break;
                case TemplateAssociation.PlasticSprue:
                    ret = UniversalPropertyDefinitions.PlasticSprueTemplateAssociation;
                    break;

                default:
                    // Reached by any TemplateAssociation value without a case, including an
                    // undefined number cast to the enum.
                    throw new Exception("Invalid template association");
            }

            return ret;
        }

        /// <summary>
        /// Tries to get the template association corresponding to a property definition.
        /// </summary>
        /// <returns>The result or <c>null</c> if the conversion is not possible.</returns>
        public static TemplateAssociation? GetTemplateAssociation(UniversalPropertyDefinition inUniversalPropertyDefinition)
        {
            // Each definition is compared with == in the same order as the switch, and the first
            // match wins.
            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.ExtrudedBarTemplateAssociation)
                return TemplateAssociation.ExtrudedBar;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.DerivationTemplateAssociation)
                return TemplateAssociation.Derivation;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.MirrorTemplateAssociation)
                return TemplateAssociation.Mirror;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.PartialPartTemplateAssociation)
                return TemplateAssociation.PartialPart;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.BaseShapeTemplateAssociation)
                return TemplateAssociation.BaseShape;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.InsertTemplateAssociation)
                return TemplateAssociation.Insert;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.PlateTemplateAssociation)
                return TemplateAssociation.Plate;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.AnglePinTemplateAssociation)
                return TemplateAssociation.AnglePin;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.SlideTemplateAssociation)
                return TemplateAssociation.Slide;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.PinTemplateAssociation)
                return TemplateAssociation.Pin;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.BaffleTemplateAssociation)
                return TemplateAssociation.Baffle;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.CoreCavityBlockTemplateAssociation)
                return TemplateAssociation.CoreCavityBlock;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.ElectrodeTemplateAssociation)
                return TemplateAssociation.Electrode;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.LaminateTemplateAssociation)
                return TemplateAssociation.Laminate;

            if (inUniversalPropertyDefinition == UniversalPropertyDefinitions.PlasticSprueTemplateAssociation)
                return TemplateAssociation.PlasticSprue;

            // Null rather than an exception tells the caller that the definition is not a template
            // association.
            return null;
        }

        /// <summary>
        /// IsTemplateAssociationPropertyFullName
        /// </summary>
        public static bool IsTemplateAssociationPropertyFullName(string inName)
        {
            // Walks every defined TemplateAssociation and looks each one up through the switch. An
            // enum member added without a matching case makes this method throw when the loop
            // reaches it.
            foreach (TemplateAssociation scope in Enum.GetValues(typeof(TemplateAssociation)))
            {
                UniversalPropertyDefinition propDef = GetTemplateAssociationPropertyDefinition(scope);
                // Exact, case-sensitive string comparison with the definition's full name.
                if (inName == propDef.FullName)
                    return true;
            }
            return false;
        }

    }
}
