/*
 * Holds the result-view layout and search scope shared by search definitions: column templates,
 * grouping and non-draggable column indexes, document types, parent ids, sort column and display
 * toggles. The reader constructor and Write walk the same field order, and subclasses fill in the
 * conditions slot through ReadConditions and WriteConditions. Each field added in a later file
 * version is read only when FileVersion is not before that version; otherwise it gets a fixed
 * default. ParentsToScan resolves the selected parent id into node objects through the current PDM
 * client.
 */
using System;
using System.Collections.Generic;

using ZalsaNia.Kernel.SX.IO;
using List = ZalsaNia.Kernel.SX.Collections.Generic.List<string>;

using Environment = ZalsaNia.Kernel.SX.Environment;

using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.TX.Pdm.Finder
{
    public abstract class SearchDefinitionBase
    : IWritable, ICloneable
    {
        private bool showsLargeIconListView;
        private SX.Collections.Generic.List<HierachicalControlColumnTemplate> columns;
        private int columnMinimumCount;
        private SX.Collections.Generic.List<int> groupingColumns;
        private SX.Collections.Generic.List<int> unDragableColumns;
        private PropertyList documentTypes;
        /// <summary>
        /// Not persisted by Write; it lives only in memory and is carried over by the copy
        /// constructor.
        /// </summary>
        private string quickSearchValue = string.Empty;
        private SX.Collections.Generic.List<string> parentIds;
        private string selectedParentId;
        private bool searchInReferencedProjects;
        private bool showFirstResultInProjectTree;

        /// <summary>
        /// Called from the reader constructor right after the column minimum count and before the
        /// grouping columns. It runs before the derived constructor body has executed, so
        /// implementations must not depend on state set there.
        /// </summary>
        protected abstract void ReadConditions(IReader inReader);
        protected abstract void WriteConditions(IWriter inWriter);

        /// <summary>
        /// Defaults to no sorted column. The sort order starts at 1 for new definitions but is read
        /// as 0 from files older than 7.11.248.
        /// </summary>
        private int sortedColumnIndex = -1;
        private short sortedColumnSortOrder = 1;

        public SearchDefinitionBase()
        {
            this.showsLargeIconListView = false;
            this.columns = new SX.Collections.Generic.List<HierachicalControlColumnTemplate>();
            this.columnMinimumCount = 0;
            this.groupingColumns = new SX.Collections.Generic.List<int>();
            this.unDragableColumns = new SX.Collections.Generic.List<int>();
            this.documentTypes = new PropertyList();
            this.quickSearchValue = string.Empty;
            this.parentIds = new SX.Collections.Generic.List<string>();
            this.selectedParentId = string.Empty;
            this.searchInReferencedProjects = false;
            this.showFirstResultInProjectTree = false;
        }

        public SearchDefinitionBase(IReader inReader)
        {
            // Stored as an int; Write emits 1 or 0, and any other value reads as false.
            this.showsLargeIconListView = inReader.ReadInt32() == 1;

            this.columns = new SX.Collections.Generic.List<HierachicalControlColumnTemplate>(inReader, null);

            this.columnMinimumCount = inReader.ReadInt32();

            this.ReadConditions(inReader);

            // Each int list is a count followed by that many values, so a count of 0 yields an
            // empty list.
            int count = inReader.ReadInt32();
            this.groupingColumns = new SX.Collections.Generic.List<int>(count);

            for (int i = 0; i < count; ++i)
            {
                this.groupingColumns.Add(inReader.ReadInt32());
            }

            count = inReader.ReadInt32();
            this.unDragableColumns = new SX.Collections.Generic.List<int>(count);

            for (int i = 0; i < count; ++i)
            {
                this.unDragableColumns.Add(inReader.ReadInt32());
            }

            // Document types follow the non-draggable columns and precede the version-dependent
            // block.
            this.documentTypes = new PropertyList(inReader);

            // The quick search value is not part of the stream and always starts empty after
            // reading.
            this.quickSearchValue = string.Empty;

            // Files older than 7.11.135 carry no parent scope, so parent ids start empty and
            // referenced projects are not searched.
            if (inReader.FileVersion.IsBefore(7, 11, 135))
            {
                this.parentIds = new SX.Collections.Generic.List<string>();
                this.selectedParentId = string.Empty;
                this.searchInReferencedProjects = false;
            }
            else
            {
                count = inReader.ReadInt32();
                this.parentIds = new SX.Collections.Generic.List<string>(count);

                for (int i = 0; i < count; ++i)
                {
                    this.parentIds.Add(inReader.ReadString());
                }
                // For files at or after 7.11.135 but before 7.12.145, no selected parent was
                // stored, so it is taken from the first parent id, or "$All" when there is none.
                // For ids ["P1","P2"] the selection becomes "P1".
                if (inReader.FileVersion.IsBefore(7, 12, 145))
                {
                    if (!this.parentIds.IsEmpty)
                        this.selectedParentId = this.parentIds[0];
                    else
                        this.selectedParentId = "$All";
                }
                else
                {
                    // From 7.12.145 on, the selected parent is stored explicitly after the parent
                    // ids.
                    this.selectedParentId = inReader.ReadString();
                }
                this.searchInReferencedProjects = inReader.ReadBoolean();
            }

            if (inReader.FileVersion.IsBefore(7, 11, 135))
            {
                // Older files get true here, while new definitions default to false.
                this.showFirstResultInProjectTree = true;
            }
            else
            {
                // From 7.11.135 on, this flag is stored right after the scope fields.
                this.showFirstResultInProjectTree = inReader.ReadBoolean();
            }

            if (inReader.FileVersion.IsBefore(7, 11, 248))
            {
                this.sortedColumnIndex = -1;
                this.sortedColumnSortOrder = 0;
            }
            else
            {
                this.sortedColumnIndex = inReader.ReadInt32();
                this.sortedColumnSortOrder = inReader.ReadInt16();
            }

            if (inReader.FileVersion.IsBefore(7, 11, 252))
            {
                this.showsPreview = false;
            }
            else
            {
                // Files older than 7.11.252 have no preview flag, so preview starts off.
                this.showsPreview = inReader.ReadBoolean();
            }
        }

        public SearchDefinitionBase(SearchDefinitionBase inOriginal)
        {
            this.showsLargeIconListView = inOriginal.showsLargeIconListView;

            // Every list is rebuilt as a new instance, so adding to or removing from a copy's
            // lists leaves the original's lists as they are.
            this.columns = new SX.Collections.Generic.List<HierachicalControlColumnTemplate>(inOriginal.columns, true);

            this.columnMinimumCount = inOriginal.columnMinimumCount;

            this.groupingColumns = new SX.Collections.Generic.List<int>(inOriginal.groupingColumns, false);
            this.unDragableColumns = new SX.Collections.Generic.List<int>(inOriginal.unDragableColumns, false);

            this.documentTypes = new PropertyList(inOriginal.documentTypes, true);
            this.quickSearchValue = inOriginal.quickSearchValue;
            this.parentIds = new SX.Collections.Generic.List<string>(inOriginal.parentIds, true);
            this.selectedParentId = inOriginal.selectedParentId;
            this.searchInReferencedProjects = inOriginal.searchInReferencedProjects;
            this.showFirstResultInProjectTree = inOriginal.showFirstResultInProjectTree;
            this.sortedColumnIndex = inOriginal.sortedColumnIndex;
            this.sortedColumnSortOrder = inOriginal.sortedColumnSortOrder;
            this.showsPreview = inOriginal.showsPreview;
        }

        public SX.Collections.Generic.List<HierachicalControlColumnTemplate> Columns
        {
            get
            {
                return this.columns;
            }
            set
            {
                this.columns = value;
            }
        }

        public int ColumnMinimumCount
        {
            get
            {
                return this.columnMinimumCount;
            }
            set
            {
                this.columnMinimumCount = value;
            }
        }

        public bool ShowsLargeIconListView
        {
            get
            {
                return this.showsLargeIconListView;
            }
            set
            {
                this.showsLargeIconListView = value;
            }
        }

        public SX.Collections.Generic.List<int> GroupingColumns
        {
            get
            {
                return this.groupingColumns;
            }
            set
            {
                this.groupingColumns = value;
            }
        }

        public SX.Collections.Generic.List<int> UnDragableColumns
        {
            get
            {
                return this.unDragableColumns;
            }
            set
            {
                this.unDragableColumns = value;
            }
        }

        /// <summary>
        /// Type commun des documents recherchés
        /// </summary>
        public PropertyList DocumentTypes
        {
            get
            {
                return this.documentTypes;
            }
            set
            {
                this.documentTypes = value;
            }
        }

        public string QuickSearchValue
        {
            get
            {
                return this.quickSearchValue;
            }
            set
            {
                this.quickSearchValue = value;
            }
        }

        public List ParentIds
        {
            get
            {
                return this.parentIds;
            }
            set
            {
                this.parentIds = value;
            }
        }

        public string SelectedParentId
        {
            get
            {
                return this.selectedParentId;
            }
            set
            {
                this.selectedParentId = value;
            }
        }

        /// <summary>
        /// Built afresh on each read from selectedParentId, through PdmClientStore.CurrentPdmClient
        /// for every selection except "$All". Null is returned both for "$All" and for an id that
        /// does not resolve to a node object.
        /// </summary>
        public SX.Collections.Generic.List<INodeObject> ParentsToScan
        {
            get
            {
                SX.Collections.Generic.List<INodeObject> result = new SX.Collections.Generic.List<INodeObject>();

                IProject currentProject = null;
                // Matching is exact and case-sensitive. Any id other than the five special values
                // is looked up in the vault as an object id.
                switch (this.selectedParentId)
                {
                    case "$All":
                        result = null;
                        break;
                    case "$CurrentProject":
                        // This case yields a one-entry list holding whatever the client reports as
                        // the current project.
                        currentProject = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.GetCurrentProject();
                        result.Add(currentProject);
                        break;
                    case "$AllProjects":
                        // These three cases copy the client's project, library or open-project
                        // list into result, so an empty client list gives an empty, non-null
                        // result.
                        SX.Collections.Generic.List<IProject> projectList = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.GetAllProjects();
                        result.AddRange(projectList);
                        return result;
                    case "$AllLibraries":
                        SX.Collections.Generic.List<IProject> libraryList = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.GetAllLibraries();
                        result.AddRange(libraryList);
                        return result;
                    case "$AllOpenProjects":
                        SX.Collections.Generic.List<IProject> openProjects = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.GetOpenProjects();
                        result.AddRange(openProjects);
                        return result;
                    default:
                        IPdmObject tsObject = ZalsaNia.Kernel.TX.Pdm.PdmClientStore.CurrentPdmClient.SearchObjectInVault(this.selectedParentId);
                        INodeObject tmp = tsObject as INodeObject;

                        // An id that matches nothing, or that matches an object which is not a
                        // node, gives null instead of an empty list.
                        if (tmp != null)
                        {
                            result.Add(tmp);
                        }
                        else
                        {
                            result = null;
                        }

                        break;
                }

                return result;
            }
        }

        public bool SearchInReferencedProjects
        {
            get
            {
                return this.searchInReferencedProjects;
            }
            set
            {
                this.searchInReferencedProjects = value;
            }
        }

        public bool ShowFirstResultInProjectTree
        {
            get
            {
                return this.showFirstResultInProjectTree;
            }
            set
            {
                this.showFirstResultInProjectTree = value;
            }
        }

        /// <summary>
        /// Declared here but read and written last in the stream; it starts false.
        /// </summary>
        private bool showsPreview = false;
        public bool ShowsPreview
        {
            get
            {
                return this.showsPreview;
            }
            set
            {
                this.showsPreview = value;
            }
        }

        public int SortedColumnIndex
        {
            get
            {
                return this.sortedColumnIndex;
            }
            set
            {
                this.sortedColumnIndex = value;
            }
        }

        public Int16 SortedColumnSortOrder
        {
            get
            {
                return this.sortedColumnSortOrder;
            }
            set
            {
                this.sortedColumnSortOrder = value;
            }
        }

        public virtual void Write(IWriter inWriter)
        {
            // Written in the same order the reader constructor reads for the newest file version,
            // and every version-dependent field is always written.
            inWriter.Write(this.showsLargeIconListView ? 1 : 0);

            this.columns.Write(inWriter);

            inWriter.Write(this.columnMinimumCount);

            this.WriteConditions(inWriter);

            // Counts are taken from the current lists at write time, so each count the reader gets
            // matches the values that follow it.
            inWriter.Write(this.GroupingColumns.Count);

            for (int i = 0; i < this.GroupingColumns.Count; ++i)
            {
                inWriter.Write(this.GroupingColumns[i]);
            }

            inWriter.Write(this.UnDragableColumns.Count);

            for (int i = 0; i < this.UnDragableColumns.Count; ++i)
            {
                inWriter.Write(this.UnDragableColumns[i]);
            }

            // A null document-type list is replaced with an empty one before writing, so the
            // reader always finds a list. This also changes the object being written.
            if (this.documentTypes == null)
                this.documentTypes = new PropertyList();

            ((SX.Collections.Generic.List<Property>)this.documentTypes).Write(inWriter);

            // Parent ids go out as a count followed by each string, matching the loop in the
            // reader constructor.
            inWriter.Write(this.parentIds.Count);
            for (int i = 0; i < this.parentIds.Count; i++)
            {
                inWriter.Write(this.parentIds[i]);
            }
            inWriter.Write(this.selectedParentId);
            inWriter.Write(this.searchInReferencedProjects);
            inWriter.Write(this.showFirstResultInProjectTree);
            // The sort index goes out as an int and the order as a 16-bit value, matching
            // ReadInt32 and ReadInt16 on the reading side.
            inWriter.Write(this.sortedColumnIndex);
            inWriter.Write(this.sortedColumnSortOrder);
            inWriter.Write(this.showsPreview);
        }

        public abstract object Clone();
    }
}
