/*
 * Drives the undo manager and the rollback manager with two small classes. The first is a sketch
 * whose setters record an undo action before changing a field. The second is a delta that steps a
 * shared counter up when it is made and down or up on rollback and roll-forward. The tests check
 * that a named sequence turns two edits into one undo step and that sequences cannot nest. They
 * also check that a rollback manager needs its creation mark before it accepts deltas or further
 * marks.
 */
using System;
using Xunit;
using ZalsaNia.Kernel.TX.Rollback;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.TX.Undo.Generic;

namespace ZalsaNia.Kernel.TX.Tests
{
	public class UndoRollbackTests
	{
		public UndoRollbackTests()
		{
			Kernel.Start();
		}

		/// <summary>
		/// An edited object with its own undo manager.
		/// </summary>
		private sealed class Sketch : IUndoManagerOwner
		{
			public int Width;
			public int Height;
			public readonly UndoManager Manager;

			public Sketch()
			{
				Manager = new UndoManager(this, true, true);
			}

			public void SetWidth(int inWidth)
			{
				// The action holds the old value, the new value and a setter. It is added before
				// the field changes, so Width still holds the value being replaced.
				Manager.AddAction(new SetFieldAction<int>(Width, inWidth, lValue => Width = lValue));
				Width = inWidth;
			}

			public void SetHeight(int inHeight)
			{
				Manager.AddAction(new SetFieldAction<int>(Height, inHeight, lValue => Height = lValue));
				Height = inHeight;
			}

			void IUndoManagerOwner.OnUndone()
			{
			}

			void IUndoManagerOwner.OnRedone()
			{
			}

			void IUndoManagerOwner.GetRelatedUndoManagers(UndoManagerList outUndoManagers)
			{
				// The sketch reports its own manager as its only related manager.
				outUndoManagers.Add(Manager);
			}
		}

		[Fact]
		public void TwoEditsOfASequenceAreUndoneAndRedoneTogether()
		{
			Sketch lSketch = new Sketch();
			UndoSequence.Start("Resize", false);
			lSketch.SetWidth(40);
			lSketch.SetHeight(30);
			UndoSequence.End();

			// One Undo reverts both fields to 0, because both actions were added inside the same
			// sequence.
			lSketch.Manager.Undo(false);
			Assert.Equal(0, lSketch.Width);
			Assert.Equal(0, lSketch.Height);
			Assert.True(lSketch.Manager.CanRedo(false));

			lSketch.Manager.Redo(false);
			Assert.Equal(40, lSketch.Width);
			Assert.Equal(30, lSketch.Height);
		}

		[Fact]
		public void SequencesDoNotNest()
		{
			UndoSequence.Start("Outer", false);
			try
			{
				// The finally block closes the outer sequence even when the assert fails, so no
				// sequence is left open for later tests.
				Assert.ThrowsAny<Exception>(() => UndoSequence.Start("Inner", false));
			}
			finally
			{
				UndoSequence.End();
			}
		}

		/// <summary>
		/// Adds a step to a counter.
		/// </summary>
		private sealed class StepDelta : RollbackDelta
		{
			private readonly int[] counter;

			public StepDelta(int[] inCounter)
			{
				counter = inCounter;
				// The counter is stepped up on construction, so making a delta counts as applying
				// its step.
				counter[0]++;
			}

			public override void Rollback(object inParent)
			{
				counter[0]--;
			}

			public override void RollForward(object inParent)
			{
				counter[0]++;
			}

			public override object Clone()
			{
				// Clone returns the same instance, so a clone shares the counter array.
				return this;
			}
		}

		[Fact]
		public void ModelRollsBackToAMarkAndForwardAgain()
		{
			// A one-element array lets each delta change a count that the test reads afterwards.
			int[] lCounter = new int[1];
			RollbackManager lManager = new RollbackManager(this);
			bool lIsNew;
			// This first mark, made with true as the first argument, is the mark this test adds
			// before any delta.
			int lCreation = lManager.AddMark(true, false, false, out lIsNew);
			lManager.AddDelta(new StepDelta(lCounter));
			lManager.AddDelta(new StepDelta(lCounter));
			int lSecond = lManager.AddMark(false, false, false, out lIsNew);
			Assert.True(lIsNew);

			// Rollback with no argument undoes both deltas, taking the counter from 2 to 0, and
			// makes the first mark current.
			lManager.Rollback();
			Assert.Equal(0, lCounter[0]);
			Assert.Equal(lCreation, lManager.CurrentMark.Id);

			Assert.True(lManager.CanRollForward(lSecond, true));
			// Rolling forward to the second mark replays both deltas: the counter goes from 0 to 2
			// and that mark becomes current.
			lManager.RollForward(lSecond);
			Assert.Equal(2, lCounter[0]);
			Assert.Equal(lSecond, lManager.CurrentMark.Id);
		}

		[Fact]
		public void RollbackNeedsACreationMarkFirst()
		{
			RollbackManager lManager = new RollbackManager(this);
			bool lIsNew;
			// Without a creation mark, both adding a delta and adding an ordinary mark throw.
			Assert.Throws<Exception>(() => lManager.AddDelta(new StepDelta(new int[1])));
			Assert.Throws<Exception>(() => lManager.AddMark(false, false, false, out lIsNew));
		}
	}
}
