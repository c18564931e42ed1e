#region Usings

using System;
using System.Collections.Generic;

#endregion Usings

namespace ZalsaNia.Kernel.WX.Controls
{
    /// <summary>
    /// Parameters to Invoke <see cref="TextBox.CompletionChecking"/> and <see cref="TextBox.CompletionChecking"/>
    /// </summary>
    public sealed class CompletionCheckingEventArgs : EventArgs
    {
        #region Fields
        private string text;
        private int selectionStart;
        private List<string> completionList;
        private string validationChars = string.Empty;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Intialise une nouvelle instance of <see cref="CompletionCheckingEventArgs"/> class.
        /// </summary>
        /// <param name="inText">Text</param>
        /// <param name="inSelectionStart">Position du curseur</param>
        public CompletionCheckingEventArgs(string inText, int inSelectionStart)
        {
            text = inText;
            // The cursor position is a character index into the text that was captured.
            selectionStart = inSelectionStart;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Text à vérifier
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Position du curseur
        /// </summary>
        public int SelectionStart
        {
            get { return selectionStart; }
            set { selectionStart = value; }
        }
        /// <summary>
        /// Liste des textes de completion
        /// </summary>
        public List<string> CompletionList
        {
            // Has no default and is enumerated by the completion form, so it must be set before
            // use.
            get { return completionList; }
            set { completionList = value; }
        }
        /// <summary>
        /// Caractère(s) invoque la selectionInsert de la liste completion necessaire en cas de saisie via le litteral
        /// </summary>
        public string ValidationChars
        {
            // Empty by default, so no typed character accepts a completion.
            get { return validationChars; }
            set { validationChars = value; }
        }
        #endregion Properties
    }
}
