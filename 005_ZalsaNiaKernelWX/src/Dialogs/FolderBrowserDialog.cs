/*
 * Wraps a CommonOpenFileDialog set up as a single folder picker. Properties are held in plain
 * fields and copied onto the inner dialog only when ShowDialog runs.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;

namespace ZalsaNia.Kernel.WX.Dialogs
{
	public class FolderBrowserDialog : IDisposable
	{
		private CommonOpenFileDialog dialog;
		private String selectedPath;
		private string description;
		private bool showNewFolderButton;
		private Environment.SpecialFolder rootFolder;
		private bool multiselect;
		
		public FolderBrowserDialog()
		{
			dialog = new CommonOpenFileDialog();
			dialog.IsFolderPicker = true;
			dialog.EnsurePathExists = true;
			dialog.AllowNonFileSystemItems = false;
			// Used as the start folder when SelectedPath is empty.
			rootFolder = Environment.SpecialFolder.Desktop;
			multiselect = false;
		}
		
		/// <summary>
		/// Gets or sets the path selected by the user.
		/// </summary>
		public String SelectedPath
		{
			get { return selectedPath; }
			set { selectedPath = value; }
		}
		
		/// <summary>
		/// Gets or sets the text displayed as the title of the dialog box.
		/// </summary>
		public String Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

        public bool ShowNewFolderButton
        {
            get
            {
                return showNewFolderButton;
            }
            set
            {
                showNewFolderButton = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the root folder where the browsing starts from.
        /// </summary>
        public Environment.SpecialFolder RootFolder
        {
            set
            {
            	rootFolder = value;
            }

            get 
            {
            	return rootFolder;
            }
        }
        
        public bool Multiselect
        {
            get
            {
                return multiselect;
            }
            set
            {
            	multiselect = value;
            }
        }
        
        /// <summary>
        /// The start location is SelectedPath when it is set, otherwise the path of RootFolder. The
        /// title is replaced only when Description is non-empty. On Ok, the picked FileName is
        /// stored back into SelectedPath; every other result maps to Cancel.
        /// </summary>
        public ZalsaNia.Kernel.SX.UI.DialogResult ShowDialog()
        {
        	if (!String.IsNullOrEmpty(selectedPath))
        	{
        		dialog.DefaultFileName = selectedPath;
        		dialog.DefaultDirectory = selectedPath;
        		dialog.InitialDirectory = selectedPath;
        	}
        	else
        	{
        		String path = Environment.GetFolderPath(rootFolder);
        		dialog.DefaultFileName = path;
        		dialog.DefaultDirectory = path;
        		dialog.InitialDirectory = path;
        	}
			if (!String.IsNullOrEmpty(description))
				dialog.Title = description;
			dialog.Multiselect = multiselect;
			switch (dialog.ShowDialog())
			{
				case CommonFileDialogResult.Ok:
					selectedPath = dialog.FileName;
					return ZalsaNia.Kernel.SX.UI.DialogResult.OK;
				case CommonFileDialogResult.Cancel:
					return ZalsaNia.Kernel.SX.UI.DialogResult.Cancel;
				default:
					return ZalsaNia.Kernel.SX.UI.DialogResult.Cancel;
			}
        }

		/// <summary>
		/// Disposes the inner dialog created in the constructor, so the wrapper cannot be shown
		/// again afterwards.
		/// </summary>
		public void Dispose()
		{
			dialog.Dispose();
		}
	}
}
