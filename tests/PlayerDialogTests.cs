/*
 * Drives the player dialog and the game's start through private controls found by reflection, each
 * test in a fresh temporary folder so the relative Player.data starts absent. Modal windows block
 * the test, so Windows Forms timers, ticking inside the modal message loop, select rows and click
 * buttons there. The tests cover the empty first file, adding with trimmed duplicate names
 * refused, deleting, choosing players, storing only better scores, and a full run of Main.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Veshtzee_3;
using Xunit;

/// <summary>
/// Each test runs in its own temporary current folder, since Player.data is relative.
/// </summary>
public class PlayerDialogTests : IDisposable
{
	/// <summary>
	/// Field initializers run before the constructor body, so this holds the folder from before the
	/// switch.
	/// </summary>
	readonly string oldFolder = Environment.CurrentDirectory;

	public PlayerDialogTests()
	{
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		Environment.CurrentDirectory = folder;
	}

	public void Dispose()
	{
		string folder = Environment.CurrentDirectory;
		// Restores the old folder before deleting the temporary one and everything in it.
		Environment.CurrentDirectory = oldFolder;
		Directory.Delete(folder, true);
	}

	static T Control<T>(Form form, string name)
	{
		// A wrong field name makes GetField return null, and the call on it then throws.
		return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
	}

	static frmPlayerEntryAndSelection Open(params string[] names)
	{
		frmPlayerEntryAndSelection dialog = new frmPlayerEntryAndSelection();
		dialog.Show();
		foreach (string name in names)
		{
			Control<TextBox>(dialog, "txtPlayerAdd").Text = name;
			Control<Button>(dialog, "btnAddPlayer").PerformClick();
		}
		return dialog;
	}

	static ListBox Players(Form dialog)
	{
		return Control<ListBox>(dialog, "listAvailablePlayers");
	}

	/// <summary>
	/// Shows a new dialog modally, selects the given rows and clicks the named button, then
	/// Cancel if the dialog is still open.
	/// </summary>
	static DialogResult Choose(frmPlayerEntryAndSelection dialog, string button, params int[] rows)
	{
		Timer timer = new Timer();
		timer.Tick += delegate
		{
			timer.Stop();
			foreach (int row in rows)
				Players(dialog).SetSelected(row, true);
			Control<Button>(dialog, button).PerformClick();
			// Play with nothing selected leaves DialogResult at None, so Cancel closes the dialog
			// and ShowDialog can return.
			if (dialog.DialogResult == DialogResult.None)
				Control<Button>(dialog, "btnCancel").PerformClick();
		};
		timer.Start();
		return dialog.ShowDialog();
	}

	static string[] Names(Form dialog)
	{
		string[] names = new string[Players(dialog).Items.Count];
		Players(dialog).Items.CopyTo(names, 0);
		return names;
	}

	[Fact]
	public void FirstOpenMakesAnEmptyFileAndTheNextListsTheStoredNames()
	{
		Open().Close();
		// The first open creates Player.data empty.
		Assert.Equal(0, new FileInfo("Player.data").Length);
		Open("Ann", "Bob").Close();

		frmPlayerEntryAndSelection dialog = Open();
		Assert.Equal(new string[] { "Ann", "Bob" }, Names(dialog));
		// AllPlayerName indexes every stored name, while PlayerName indexes only the chosen
		// players.
		Assert.Equal("Bob", dialog.AllPlayerName(1));
	}

	[Fact]
	public void AddStoresANewNameAndRefusesOneThatIsThereAfterTrimming()
	{
		frmPlayerEntryAndSelection dialog = Open("Ann");
		int messages = 0;
		Timer closer = new Timer();
		closer.Interval = 50;
		// The duplicate name opens a modal message; this timer runs in its loop, counts it and
		// closes it so PerformClick returns.
		closer.Tick += delegate
		{
			foreach (Form form in Application.OpenForms)
			{
				if (!(form is frmPlayerEntryAndSelection))
				{
					messages++;
					form.Close();
					break;
				}
			}
		};
		closer.Start();
		Control<TextBox>(dialog, "txtPlayerAdd").Text = " Ann ";
		Control<Button>(dialog, "btnAddPlayer").PerformClick();
		closer.Stop();

		Assert.Equal(1, messages);
		Assert.Equal("", Control<TextBox>(dialog, "txtPlayerAdd").Text);
		Assert.Equal(new string[] { "Ann" }, Names(dialog));
		// Reopening shows that the refused name never reached the file.
		Assert.Equal(new string[] { "Ann" }, Names(Open()));
	}

	[Fact]
	public void DeleteRemovesTheSelectedFromTheListAndTheFile()
	{
		frmPlayerEntryAndSelection dialog = Open("Ann", "Bob", "Cy");
		Players(dialog).SetSelected(0, true);
		Players(dialog).SetSelected(2, true);
		Control<Button>(dialog, "btnDeleteSelected").PerformClick();

		Assert.Equal(new string[] { "Bob" }, Names(dialog));
		Assert.Equal(new string[] { "Bob" }, Names(Open()));
	}

	[Fact]
	public void PlayNeedsASelectionAndCancelKeepsTheEarlierOne()
	{
		Open("Ann", "Bob", "Cy").Close();
		frmPlayerEntryAndSelection dialog = new frmPlayerEntryAndSelection();
		Assert.Equal(DialogResult.Cancel, Choose(dialog, "btnPlay"));
		Assert.Equal(DialogResult.OK, Choose(dialog, "btnPlay", 0, 2));
		Assert.Equal(2, dialog.PlayerList.Count);
		Assert.Equal("Cy", dialog.PlayerName(1));
		// A player with no stored score starts at 0.
		Assert.Equal(0, dialog.HighScore(1));

		// Cancel with another row selected keeps the players chosen by the earlier Play, Ann and
		// Cy.
		Assert.Equal(DialogResult.Cancel, Choose(dialog, "btnCancel", 1));
		Assert.Equal("Ann", dialog.PlayerName(0));
		Assert.Equal(2, dialog.PlayerList.Count);
	}

	[Fact]
	public void UpdateFileStoresOnlyABetterScore()
	{
		Open("Ann", "Bob").Close();
		frmPlayerEntryAndSelection dialog = new frmPlayerEntryAndSelection();
		Choose(dialog, "btnPlay", 0, 1);
		dialog.SetHighScore(0, 20);
		dialog.SetHighScore(1, 15);
		dialog.UpdateFile();
		// A lower score of 10 after 20 was stored leaves 20 in the file.
		dialog.SetHighScore(0, 10);
		dialog.UpdateFile();

		dialog = Open();
		Assert.Equal(20, dialog.PlayerHighScore(0));
		Assert.Equal(15, dialog.PlayerHighScore(1));
	}

	[Fact]
	public void TheStartGivesEachChosenPlayerATurnAndStoresTheDiceTotal()
	{
		Open("Ann", "Bob").Close();
		ArrayList turns = new ArrayList();
		Timer player = new Timer();
		// Each tick handles whichever modal form is open: it picks both players in the dialog, or
		// rolls once, records the caption and total and closes the turn.
		player.Tick += delegate
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Modal && form is frmPlayerEntryAndSelection)
				{
					Players(form).SetSelected(0, true);
					Players(form).SetSelected(1, true);
					Control<Button>(form, "btnPlay").PerformClick();
					break;
				}
				if (form.Modal && form is frmVeshtzee)
				{
					Control<Button>(form, "btnRoll").PerformClick();
					turns.Add(form.Text);
					turns.Add(((frmVeshtzee)form).Total);
					form.Close();
					break;
				}
			}
		};
		player.Start();
		// Main is private and static, so it is invoked by reflection and blocks until every turn
		// is done.
		typeof(frmVeshtzee).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		player.Stop();

		frmPlayerEntryAndSelection dialog = Open();
		// The new file held no scores, so each stored best must equal that player's recorded
		// total.
		Assert.Equal(new object[] { "Ann", dialog.PlayerHighScore(0), "Bob", dialog.PlayerHighScore(1) }, turns.ToArray());
		// Five dice of 1 to 6 sum to between 5 and 30 only if a single roll left every die out of
		// the cup.
		Assert.InRange((int)turns[1], 5, 30);
	}
}
