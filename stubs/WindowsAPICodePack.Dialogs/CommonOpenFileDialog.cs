// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog (Windows API Code Pack): opens the WinForms
// FolderBrowserDialog when picking folders, else the WinForms OpenFileDialog.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
	/// <summary>
	/// Dialog choosing files, or folders with <see cref="IsFolderPicker"/>.
	/// </summary>
	public class CommonOpenFileDialog : IDisposable
	{
		private readonly List<string> fileNames = new List<string>();

		public CommonOpenFileDialog()
		{
			Filters = new Collection<CommonFileDialogFilter>();
		}

		public string Title { get; set; }

		public bool IsFolderPicker { get; set; }

		public bool EnsureFileExists { get; set; }

		public bool EnsurePathExists { get; set; }

		/// <summary>
		/// This stub stores AllowNonFileSystemItems but never reads it, while the library passes it
		/// on to the shell dialog.
		/// </summary>
		public bool AllowNonFileSystemItems { get; set; }

		public bool Multiselect { get; set; }

		public string DefaultFileName { get; set; }

		public string DefaultDirectory { get; set; }

		public string InitialDirectory { get; set; }

		public Collection<CommonFileDialogFilter> Filters { get; }

		/// <summary>
		/// Gets the first chosen file or folder.
		/// </summary>
		public string FileName
		{
			get
			{
				if (fileNames.Count == 0)
					throw new InvalidOperationException("No file was chosen.");

				return fileNames[0];
			}
		}

		/// <summary>
		/// Gets the chosen files or folders.
		/// </summary>
		public IEnumerable<string> FileNames
		{
			get { return fileNames; }
		}

		public CommonFileDialogResult ShowDialog()
		{
			return ShowDialog(null);
		}

		public CommonFileDialogResult ShowDialog(IWin32Window inOwner)
		{
			fileNames.Clear();
			string lDirectory = !string.IsNullOrEmpty(InitialDirectory) ? InitialDirectory : DefaultDirectory;

			if (IsFolderPicker)
			{
				using (FolderBrowserDialog lDialog = new FolderBrowserDialog())
				{
					lDialog.Description = Title;
					lDialog.ShowNewFolderButton = !EnsurePathExists;
					if (!string.IsNullOrEmpty(lDirectory) && Directory.Exists(lDirectory))
						lDialog.SelectedPath = lDirectory;

					if (lDialog.ShowDialog(inOwner) != DialogResult.OK)
						return CommonFileDialogResult.Cancel;

					fileNames.Add(lDialog.SelectedPath);
					return CommonFileDialogResult.Ok;
				}
			}

			using (OpenFileDialog lDialog = new OpenFileDialog())
			{
				lDialog.Title = Title;
				lDialog.CheckFileExists = EnsureFileExists;
				lDialog.CheckPathExists = EnsurePathExists || EnsureFileExists;
				lDialog.Multiselect = Multiselect;
				if (!string.IsNullOrEmpty(lDirectory))
					lDialog.InitialDirectory = lDirectory;
				if (!string.IsNullOrEmpty(DefaultFileName) && !Directory.Exists(DefaultFileName))
					lDialog.FileName = Path.GetFileName(DefaultFileName);

				List<string> lFilters = new List<string>();
				foreach (CommonFileDialogFilter lFilter in Filters)
					lFilters.Add(lFilter.ToWinFormsFilter());
				lDialog.Filter = string.Join("|", lFilters);

				if (lDialog.ShowDialog(inOwner) != DialogResult.OK)
					return CommonFileDialogResult.Cancel;

				fileNames.AddRange(lDialog.FileNames);
				return CommonFileDialogResult.Ok;
			}
		}

		/// <summary>
		/// Dispose does nothing in this stub, where each WinForms dialog is disposed inside
		/// ShowDialog; the library's Dispose releases its native shell dialog.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
