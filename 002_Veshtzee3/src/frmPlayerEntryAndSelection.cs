/*
 * Runs a dialog where players are added to or deleted from a stored roster, and the ones chosen
 * for a game are returned through playingList. The roster sits in allPlayerList and in a binary
 * file, and the two are kept in step. Load reads the file into both allPlayerList and the list
 * box. Adding appends one record to the file, and deleting rewrites the whole file and reloads it.
 * When the dialog closes with OK, the selected names become fresh records with a zero score.
 * Later, UpdateFile copies higher scores back into the roster and rewrites the file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Veshtzee_3
{
	/// <summary>
	/// Summary description for frmPlayerEntryAndSelection.
	/// </summary>
	public class frmPlayerEntryAndSelection : System.Windows.Forms.Form
	{
		/// <summary>
		/// Relative path, so the file is opened in the process's current working directory.
		/// </summary>
		private const string FILE_NAME = "Player.data"; 
		
		private System.Windows.Forms.TextBox txtPlayerAdd;
		private System.Windows.Forms.Button btnAddPlayer;

		public System.Collections.ArrayList allPlayerList; 
		public System.Collections.ArrayList playingList;
		private System.Windows.Forms.ListBox listAvailablePlayers;
		private System.Windows.Forms.Label lblAvailablePlayers;
		private System.Windows.Forms.Button btnPlay;

		private FileStream fileReadStream;
		private FileStream fileWriteStream;
		private FileStream fileCreateStream; 
		private BinaryReader binReader;
		private BinaryWriter binWriter;

		/// <summary>
		/// Scratch record, replaced with a new instance before each use so records already in a
		/// list are not overwritten.
		/// </summary>
		private PlayerRecord aRecord;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnDeleteSelected;

		public ArrayList PlayerList
		{
			get
			{
				return playingList;
			}
		}
		/// <summary>
		/// PlayerName, HighScore and SetHighScore index into the current game's players.
		/// </summary>
		public string PlayerName(int indexNum)
		{
			return (playingList[indexNum] as PlayerRecord).Name;
		}

		public int HighScore(int indexNum)
		{
			return (playingList[indexNum] as PlayerRecord).HighScore;
		}

		public void SetHighScore(int indexNum, int scoreIn)
		{
			(playingList[indexNum] as PlayerRecord).HighScore = scoreIn;
		}
		/// <summary>
		/// PlayerHighScore and AllPlayerName index into the full stored roster instead.
		/// </summary>
		public int PlayerHighScore(int indexNum)
		{
			return (allPlayerList[indexNum] as PlayerRecord).HighScore;
		}
		public string AllPlayerName(int indexNum)
		{
			return (allPlayerList[indexNum] as PlayerRecord).Name;
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Construct_Dispose
		public frmPlayerEntryAndSelection()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			playingList = new ArrayList();
			allPlayerList = new ArrayList();
			aRecord = new PlayerRecord();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtPlayerAdd = new System.Windows.Forms.TextBox();
			this.btnAddPlayer = new System.Windows.Forms.Button();
			this.listAvailablePlayers = new System.Windows.Forms.ListBox();
			this.btnPlay = new System.Windows.Forms.Button();
			this.lblAvailablePlayers = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnDeleteSelected = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtPlayerAdd
			// 
			this.txtPlayerAdd.Location = new System.Drawing.Point(16, 16);
			this.txtPlayerAdd.MaxLength = 50;
			this.txtPlayerAdd.Name = "txtPlayerAdd";
			this.txtPlayerAdd.Size = new System.Drawing.Size(192, 20);
			this.txtPlayerAdd.TabIndex = 0;
			this.txtPlayerAdd.Text = "";
			// 
			// btnAddPlayer
			// 
			this.btnAddPlayer.BackColor = System.Drawing.Color.LemonChiffon;
			this.btnAddPlayer.Location = new System.Drawing.Point(16, 40);
			this.btnAddPlayer.Name = "btnAddPlayer";
			this.btnAddPlayer.Size = new System.Drawing.Size(192, 23);
			this.btnAddPlayer.TabIndex = 1;
			this.btnAddPlayer.Text = "Add Name To Available Player List";
			this.btnAddPlayer.Click += new System.EventHandler(this.btnAddPlayer_Click);
			// 
			// listAvailablePlayers
			// 
			this.listAvailablePlayers.Location = new System.Drawing.Point(16, 112);
			this.listAvailablePlayers.Name = "listAvailablePlayers";
			this.listAvailablePlayers.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.listAvailablePlayers.Size = new System.Drawing.Size(192, 160);
			this.listAvailablePlayers.TabIndex = 2;
			// 
			// btnPlay
			// 
			this.btnPlay.BackColor = System.Drawing.Color.LemonChiffon;
			this.btnPlay.Location = new System.Drawing.Point(16, 280);
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Size = new System.Drawing.Size(192, 32);
			this.btnPlay.TabIndex = 3;
			this.btnPlay.Text = "Play With Selected";
			this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
			// 
			// lblAvailablePlayers
			// 
			this.lblAvailablePlayers.Location = new System.Drawing.Point(16, 88);
			this.lblAvailablePlayers.Name = "lblAvailablePlayers";
			this.lblAvailablePlayers.Size = new System.Drawing.Size(184, 16);
			this.lblAvailablePlayers.TabIndex = 4;
			this.lblAvailablePlayers.Text = "Available Player List";
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.LemonChiffon;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(16, 344);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// btnDeleteSelected
			// 
			this.btnDeleteSelected.BackColor = System.Drawing.Color.LemonChiffon;
			this.btnDeleteSelected.Location = new System.Drawing.Point(104, 344);
			this.btnDeleteSelected.Name = "btnDeleteSelected";
			this.btnDeleteSelected.Size = new System.Drawing.Size(104, 23);
			this.btnDeleteSelected.TabIndex = 6;
			this.btnDeleteSelected.Text = "Delete Selected";
			this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
			// 
			// frmPlayerEntryAndSelection
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.ClientSize = new System.Drawing.Size(232, 373);
			this.ControlBox = false;
			this.Controls.Add(this.btnDeleteSelected);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblAvailablePlayers);
			this.Controls.Add(this.btnPlay);
			this.Controls.Add(this.listAvailablePlayers);
			this.Controls.Add(this.btnAddPlayer);
			this.Controls.Add(this.txtPlayerAdd);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmPlayerEntryAndSelection";
			this.Text = "Player Entry And Selection";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPlayerEntryAndSelection_Closing);
			this.Load += new System.EventHandler(this.frmPlayerEntryAndSelection_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Button_Interaction

		private void btnAddPlayer_Click(object sender, System.EventArgs e)
		{
			// Trimmed comparison, so "Ann " is rejected when "Ann" exists.
			if (SureNameNotExist(txtPlayerAdd.Text))
			{
				aRecord = new PlayerRecord();
				listAvailablePlayers.Items.Add(txtPlayerAdd.Text);
				// Must run before allPlayerList.Add, because WriteNewNameToFile repeats the
				// duplicate check and would skip the write once the name is already in the list.
				WriteNewNameToFile(txtPlayerAdd.Text, 0);
				aRecord.Name = txtPlayerAdd.Text;
				aRecord.HighScore = 0;
				allPlayerList.Add(aRecord);
			} 
			txtPlayerAdd.Text = "";
		}

		private void btnPlay_Click(object sender, System.EventArgs e)
		{
			if (listAvailablePlayers.SelectedItems.Count > 0)
			{
				// On a modal dialog, setting DialogResult closes the form, so Play does nothing
				// while no name is selected.
				DialogResult = DialogResult.OK;
			}
		}
		#endregion

		#region File_Access
		/// <summary>
		/// Each record is a length-prefixed string followed by a 32-bit score, in BinaryWriter
		/// format. PeekChar returns -1 at end of stream, which ends the loop.
		/// </summary>
		private void AvailablePlayerListFromFile()
		{
			allPlayerList.Clear();
			fileReadStream = new FileStream(FILE_NAME, FileMode.Open, FileAccess.Read);
			binReader = new BinaryReader(fileReadStream);
			while (binReader.PeekChar() > -1)
			{
				aRecord = new PlayerRecord();
				aRecord.Name = binReader.ReadString();
				aRecord.HighScore = binReader.ReadInt32();
				allPlayerList.Add(aRecord);
				listAvailablePlayers.Items.Add(aRecord.Name);
			}
			binReader.Close();
			fileReadStream.Close();
			binReader = null;
			fileReadStream = null;
		}
	
		/// <summary>
		/// Shows a message box itself on a duplicate, so callers only need to test the result.
		/// </summary>
		private bool SureNameNotExist(string checkName)
		{
			bool exist = false;
			foreach (PlayerRecord temporary in allPlayerList)
			{
				if (temporary.Name.Trim() == checkName.Trim())
				{
					exist = true;
					break;
				}
			}
			if (exist)
			{
				MessageBox.Show(this, "This player is already in the list of available players.");
				return false;
			} 
			else
			{
				return true;
			}
		}

		private void WriteNewNameToFile(string nameIn, int scoreIn)
		{
			// Appends only to an existing file. Load creates the file, so Load must have run
			// first.
			if ((File.Exists(FILE_NAME)) && (SureNameNotExist(nameIn)))
			{
				fileWriteStream = new FileStream(FILE_NAME, FileMode.Append, FileAccess.Write);
				binWriter = new BinaryWriter(fileWriteStream);
				binWriter.Write(nameIn);
				binWriter.Write(scoreIn);
				binWriter.Close();
				fileWriteStream.Close();
				binWriter = null;
				fileWriteStream = null;
			}
		}

		private void RewritePlayerFile()
		{
			if (File.Exists(FILE_NAME))
			{
				// Truncate empties the file, and then every roster record is written back in list
				// order.
				fileWriteStream = new FileStream(FILE_NAME, FileMode.Truncate, FileAccess.Write);
				binWriter = new BinaryWriter(fileWriteStream);
				foreach (PlayerRecord temporary in allPlayerList)
				{
					binWriter.Write(temporary.Name);
					binWriter.Write(temporary.HighScore);
				}
				binWriter.Close();
				fileWriteStream.Close();
				binWriter = null;
				fileWriteStream = null;
			}
		}

		private void frmPlayerEntryAndSelection_Load(object sender, System.EventArgs e)
		{
			// A missing file is created empty. Otherwise the read and write opens throw before
			// loading if the file cannot be opened with that access.
			if (!File.Exists(FILE_NAME))
			{
				fileCreateStream = new FileStream(FILE_NAME, FileMode.CreateNew);
				fileCreateStream.Close();
			} 
			else
			{
				fileReadStream = new FileStream(FILE_NAME, FileMode.Open, FileAccess.Read);
				fileReadStream.Close();
				fileWriteStream = new FileStream(FILE_NAME, FileMode.Open, FileAccess.Write);
				fileWriteStream.Close();
				AvailablePlayerListFromFile();
			}
		}

		#endregion

		private void frmPlayerEntryAndSelection_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel leaves playingList as it was.
			if (DialogResult == DialogResult.OK)
			{
				playingList.Clear();
				for (int i = 0; i < listAvailablePlayers.SelectedItems.Count; i++)
				{
					aRecord = new PlayerRecord();
					// SelectedIndices maps each selected position back to its item. Scores start
					// at 0 rather than the stored high score.
					aRecord.Name = listAvailablePlayers.Items[listAvailablePlayers.SelectedIndices[i]].ToString();
					aRecord.HighScore = 0;
					playingList.Add(aRecord);
				}
			}
		}

	public void UpdateFile()
	{
		// Only a playing score greater than the stored score for the same name is copied. For
		// example, a game score of 120 against a stored 90 stores 120, and 80 changes nothing.
		foreach (PlayerRecord playingRecord in playingList)
		{
			foreach (PlayerRecord storedRecord in allPlayerList)
			{
				if ((playingRecord.Name == storedRecord.Name) && (playingRecord.HighScore > storedRecord.HighScore))
				{
						storedRecord.HighScore = playingRecord.HighScore;
					break;
				}
			}
		}
		RewritePlayerFile();
	}

		public class PlayerRecord
		{
			private string name;
			private int highScore;
			
			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}
			
			public int HighScore
			{
				get
				{
					return highScore;
				}
				set
				{
					highScore = value;
				}
			}
		}

		private void btnDeleteSelected_Click(object sender, System.EventArgs e)
		{
			string nameVar;
			for (int i = 0; i < listAvailablePlayers.SelectedItems.Count; i++)
			{
				nameVar  = listAvailablePlayers.Items[listAvailablePlayers.SelectedIndices[i]].ToString();
				foreach (PlayerRecord temporary in allPlayerList)
				{
					// Names are matched by trimmed text, as in SureNameNotExist.
					if (temporary.Name.Trim() == nameVar.Trim())
					{
						allPlayerList.Remove(temporary);
						// Break right after Remove, since continuing to enumerate a modified
						// ArrayList throws.
						break;
					}
				}
			}

			// The list box is cleared because the reload adds every name again.
			listAvailablePlayers.Items.Clear();
			RewritePlayerFile();
			AvailablePlayerListFromFile();
		}

	}

}
