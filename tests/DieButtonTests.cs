/*
 * Checks TDieButton through its public members and click handling alone: a fresh die sits in the
 * cup at its home point, RollIt gives a face and image, a click keeps a rolled die beside home,
 * and PickUpRolled or PickItUp send dice back to the cup. The assembly attribute runs tests one at
 * a time, since the dialog tests switch the process-wide current folder and show forms.
 */
using System.Drawing;
using DieButton;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DieButtonTests
{
	/// <summary>
	/// Home (10, 20) with shift 60 puts the kept spot at (70, 20), the point the tests below
	/// expect.
	/// </summary>
	static TDieButton Placed()
	{
		TDieButton die = new TDieButton();
		die.theHomePoint = new Point(10, 20);
		die.theShift = 60;
		return die;
	}

	[Fact]
	public void RollGivesAFaceWithItsImageAndAKeptDieKeepsIt()
	{
		TDieButton die = Placed();
		die.RollIt();
		Assert.InRange(die.theValue, 1, 6);
		Assert.NotNull(die.Image);
		Assert.True(die.isRolled && die.Visible);

		die.PerformClick();
		int kept = die.theValue;
		// A kept die must show the same face over twenty rerolls, where a loose die would be
		// rerolled each time.
		for (int i = 0; i < 20; i++)
		{
			die.PickUpRolled();
			die.RollIt();
			Assert.Equal(kept, die.theValue);
		}
		Assert.True(die.isSaved);
	}

	[Fact]
	public void ClickKeepsARolledDieBesideItsHomeAndASecondClickReleasesIt()
	{
		TDieButton die = Placed();
		// A die still in the cup ignores the click: it stays in the cup at its home left of 10.
		die.PerformClick();
		Assert.True(die.isInCup);
		Assert.Equal(10, die.Left);

		die.RollIt();
		die.PerformClick();
		Assert.True(die.isSaved);
		Assert.Equal(new Point(70, 20), die.Location);
		die.PerformClick();
		Assert.True(die.isRolled);
		Assert.Equal(new Point(10, 20), die.Location);
	}

	[Fact]
	public void PickUpRolledLeavesKeptDiceAndPickItUpGathersAll()
	{
		TDieButton loose = Placed();
		TDieButton kept = Placed();
		loose.RollIt();
		kept.RollIt();
		kept.PerformClick();

		loose.PickUpRolled();
		kept.PickUpRolled();
		Assert.True(loose.isInCup);
		Assert.False(loose.Visible);
		Assert.True(kept.isSaved && kept.Visible);

		kept.PickItUp();
		Assert.True(kept.isInCup);
		Assert.False(kept.Visible);
		Assert.Equal(10, kept.Left);
	}

	[Fact]
	public void HomeAndShiftInEitherOrderGiveTheKeptSpotAndPositionMovesOnly()
	{
		TDieButton shiftFirst = new TDieButton();
		shiftFirst.theShift = 60;
		shiftFirst.theHomePoint = new Point(10, 20);
		// Setting the shift before the home point gives the same kept spot, 10 + 60 = 70 across
		// and 20 down.
		Assert.Equal(new Point(70, 20), shiftFirst.theShiftedPoint);
		Assert.Equal(shiftFirst.theShiftedPoint, Placed().theShiftedPoint);

		// Setting thePosition only moves the die; its state stays in the cup.
		shiftFirst.thePosition = diePosition.shifted;
		Assert.Equal(70, shiftFirst.Left);
		Assert.True(shiftFirst.isInCup);
		shiftFirst.thePosition = diePosition.home;
		Assert.Equal(10, shiftFirst.Left);
	}
}
