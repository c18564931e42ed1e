using System;
using System.Linq;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// Liste d'un ou plusieurs <see cref="DockedContent"/>.
	/// </summary>
	/// <seealso cref="ZalsaNia.Kernel.SX.Collections.Generic.ListWithEvents{ZalsaNia.Kernel.WX.Docking.DockedContent}" />
	internal class DockedContentList : ListWithEvents<DockedContent>
	{
		/// <summary>
		/// Récupère un élément à partir de sa clef.
		/// </summary>
		/// <param name="inKey">La clef recherchée.</param>
		/// <returns>L'élément si trouvée, null sinon.</returns>
		public new DockedContent this[string inKey] => this.FirstOrDefault(content => content.Key == inKey);

		/// <summary>
		/// Vérifie qu'un élément existe dans la liste à partir de sa clef.
		/// </summary>
		/// <param name="inKey">La clef recherchée.</param>
		/// <returns>Si l'élément est trouvée.</returns>
		public bool Contains(string inKey) => this.Any(content => content.Key == inKey);

		/// <summary>
		/// Vérifie que tout les éléments existent dans la liste à partir de leurs clef.
		/// </summary>
		/// <param name="inKeys">Les clefs recherchées.</param>
		/// <returns>Si tout les éléments ont été trouvées.</returns>
		public bool Contains(StringList inKeys) => inKeys.All(key => this.Contains(key));

		/// <summary>
		/// Supprime un élément à partir de sa clef.
		/// </summary>
		/// <param name="inKey">La clef recherchée.</param>
		/// <returns>Si l'élément a été trouvé et supprimé.</returns>
		public new bool Remove(string inKey)
		{
			// The first entry whose Key equals inKey is taken; with duplicate keys, only that one
			// is removed per call. A null key matches entries whose Key is null.
			DockedContent lContent = this[inKey];

			// Without this check a missing key would reach base.Remove with null, so the early
			// return keeps that call to entries actually found.
			if (lContent == null)
				return false;

			// Uses the base removal by instance so the list's own removal path, and any events it
			// raises, still run.
			return base.Remove(lContent);
		}
	}
}
