/*
 * Fills the third ribbon proposal slot with a predicted menu command. It holds the command named
 * by CommandNamespace, created through MenuCommandStore, and mirrors that command's name, bitmap,
 * menu text and CanInvoke. It falls back to its base values while the menu customizer is active or
 * no prediction is set. Invoking it hands the predicted command's type to NextCommandType.
 */
using System.Drawing;
using ZalsaNia.Kernel.WX.Menus;

namespace ZalsaNia.Kernel.WX.Commands.Prediction
{
	[System.Reflection.Obfuscation(Exclude = true)]
	sealed internal class ProposalThirdCommand : ProposalCommandBase
	{
		#region Private members
		static string commandNamespace = string.Empty;

		static MenuCommand cmd;
		#endregion

		#region Override properties
		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
				{
					return false;
				}

				if (cmd == null)
				{
					return false;
				}

				return cmd.CanInvoke;
			}
		}

		public override string CommandNamespace
		{
			get
			{
				return ProposalThirdCommand.commandNamespace;
			}
			set
			{
				ProposalThirdCommand.commandNamespace = value;
				if (!string.IsNullOrEmpty(value))
				{
					cmd = MenuCommandStore.CreateCommand(commandNamespace);
				}
				else
				{
					cmd = null;
				}
			}
		}

		public override int Number
		{
			get
			{
				// Returns 3, so CompareTo sorts this slot after those numbered 1 and 2 when
				// ProposalCommandStore sorts its list.
				return 3;
			}
		}

		public override string Name
		{
			get
			{
				if (MenuCustomizer.IsActive || cmd == null)
				{
					return base.Name;
				}

				return cmd.Name;
			}
			set { }
		}

		#endregion

		#region Override methods
		public override Bitmap GetBitmap(Size inDesiredSize)
		{
			if (MenuCustomizer.IsActive || cmd == null)
			{
				return base.GetBitmap(inDesiredSize);
			}

			return cmd.GetBitmap(inDesiredSize);
		}

		public override string GetMenuText()
		{
			if (MenuCustomizer.IsActive || cmd == null)
			{
				return base.GetMenuText();
			}

			return cmd.GetMenuText();
		}

		protected override void Invoke()
		{
			if (cmd == null)
				return;

			NextCommandType = cmd.GetType();
		}
		#endregion Override methods
	}
}
