namespace ZalsaNia.Kernel.TX.Pdm
{
    using System;

    using Kernel.SX;

    /// <summary>
    /// DocumentLinkType enumeration.
    /// </summary>
    [Serializable]
    public enum DocumentLinkType : byte
    {
        /// <summary>
        /// Unknown at compile time.
        /// </summary>
        Unknown,

        /// <summary>
        /// Material to feature.
        /// </summary>
        Material,

        /// <summary>
        /// Coating to feature.
        /// </summary>
        Coating,

        /// <summary>
        /// Texture to feature.
        /// </summary>
        Texture,

        /// <summary>
        /// Derived from instance to document.
        /// </summary>
        Derivation,

        /// <summary>
        /// Mirror to feature.
        /// </summary>
        Mirror,

        /// <summary>
        /// Background instance to part.
        /// </summary>
        Background,

        /// <summary>
        /// Base part instance to part.
        /// </summary>
        PartialPartBase,

        /// <summary>
        /// Source document or instance (composite).
        /// </summary>
        BomSource,

        /// <summary>
        /// Source document or instance (drafting).
        /// </summary>
        DraftingSource,

        /// <summary>
        /// Generic link.
        /// </summary>
        Generic,

        /// <summary>
        /// Sub instance.
        /// </summary>
        SubInstance,

        /// <summary>
        /// Source document or instance (unfolding).
        /// </summary>
        UnfoldingSource,

        /// <summary>
        /// Derived from function to document.
        /// </summary>
        FunctionDerivation,

        /// <summary>
        /// PredefinedSource document or instance (drafting).
        /// </summary>
        PredefinedDraftingSource,

        /// <summary>
        /// Base shape to part.
        /// </summary>
        BaseShapePart,

        /// <summary>
        /// Document in mirror family.
        /// </summary>
        MirrorFamily,

        /// <summary>
        /// Drafting source from a modelling document.
        /// </summary>
        DraftingModeling,

        /// <summary>
        /// Space of collaboration of the master workspace.
        /// </summary>
        CollaborativeSpace,

        /// <summary>
        /// Base document in a collaborative workspace.
        /// </summary>
        CollaborativeBase,

        /// <summary>
        /// Initial space of collaboration of a workspace in a tree.
        /// </summary>
        CollaborativeSpaceBase,

        /// <summary>
        /// Replaceable part of a dynamic assembly.
        /// </summary>
        ReplaceablePart,

        /// <summary>
        /// Machine in a mno
        /// </summary>
        Machine,

        /// <summary>
        /// Material of a part
        /// </summary>
        PartMaterial,

        /// <summary>
        /// Material of a tool
        /// </summary>
        ToolMaterial,

        /// <summary>
        /// Driving document of a family.
        /// </summary>
        FamilyDriving,

        /// <summary>
        /// Finishing instance to part.
        /// </summary>
        Finishing,

        /// <summary>
        /// Slave instance to part or document.
        /// </summary>
        Slave,

        /// <summary>
        /// Workspace document linked to document or instance.
        /// </summary>
        Workspace,

        /// <summary>
        /// Link between a background document and a workspace document.
        /// </summary>
        WorkspaceBackground,

        /// <summary>
        /// Link between a workspace document and its context assembly.
        /// </summary>
        WorkspaceContextAssembly,

        /// <summary>
        /// Obsolete slave kept for compatibility.
        /// </summary>
        ObsoleteSlave,

        /// <summary>
        /// Generated pdf to the drawing/generative model.
        /// </summary>
        GeneratedPdfSource,

        /// <summary>
        /// Drafting source from a modelling document to define the view.
        /// </summary>
        DraftingDefinition,

        /// <summary>
        /// Source document or instance to define the view of a section.  
        /// </summary>
        UnfoldingDefinition,

        /// <summary>
        /// Every member above is numbered implicitly from 0 in order. UnfoldingDefinition is the
        /// 35th of these members, so it sits at 34 and the explicit 35 follows on without a gap.
        /// Insert new members only after this one, or every later value shifts.
        /// </summary>
        CharacteristicPartsBom = 35,

        /// <summary>
        /// Links searched to gather the documents a document works with: its slaves, its workspace, the
        /// background and the context assembly of its workspace.
        /// </summary>
        SearchSlave,
        SearchWorkspace,
        SearchWorkspaceBackground,
        SearchWorkspaceContextAssembly,
    }
}
