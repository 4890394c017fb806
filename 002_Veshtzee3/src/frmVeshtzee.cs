using System;
using System.Windows.Forms;
using DieButton;

namespace Veshtzee_3
{
	/// <summary>
	/// One player's turn with five dice. Roll rolls the dice in the cup; a click keeps a die
	/// beside its home.
	/// </summary>
	public class frmVeshtzee : System.Windows.Forms.Form
	{
		private DieButton.TDieButton[] dice;
		private System.Windows.Forms.Button btnRoll;

		public frmVeshtzee()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gathers every die, kept ones too, for the named player's turn.
		/// </summary>
		public void NewTurn(string playerName)
		{
			this.Text = playerName;
			foreach (TDieButton die in dice)
			{
				die.PickItUp();
			}
		}

		/// <summary>
		/// The total of the dice on the table.
		/// </summary>
		public int Total
		{
			get
			{
				int total = 0;
				foreach (TDieButton die in dice)
				{
					if (!die.isInCup)
						total += die.theValue;
				}
				return total;
			}
		}

		private void InitializeComponent()
		{
			this.dice = new DieButton.TDieButton[5];
			this.btnRoll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			for (int i = 0; i < this.dice.Length; i++)
			{
				this.dice[i] = new DieButton.TDieButton();
				this.dice[i].Size = new System.Drawing.Size(56, 56);
				this.dice[i].theShift = 64;
				this.dice[i].theHomePoint = new System.Drawing.Point(16, 16 + i * 64);
				this.Controls.Add(this.dice[i]);
			}
			// 
			// btnRoll
			// 
			this.btnRoll.BackColor = System.Drawing.Color.LemonChiffon;
			this.btnRoll.Location = new System.Drawing.Point(16, 336);
			this.btnRoll.Name = "btnRoll";
			this.btnRoll.Size = new System.Drawing.Size(120, 32);
			this.btnRoll.Text = "Roll";
			this.btnRoll.Click += new System.EventHandler(this.btnRoll_Click);
			// 
			// frmVeshtzee
			// 
			this.BackColor = System.Drawing.Color.LightBlue;
			this.ClientSize = new System.Drawing.Size(152, 384);
			this.Controls.Add(this.btnRoll);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmVeshtzee";
			this.ResumeLayout(false);
		}

		private void btnRoll_Click(object sender, System.EventArgs e)
		{
			foreach (TDieButton die in dice)
			{
				die.PickUpRolled();
				die.RollIt();
			}
		}

		/// <summary>
		/// Players are chosen in the dialog, each takes a turn, and the best scores are stored.
		/// </summary>
		[STAThread]
		static void Main()
		{
			frmPlayerEntryAndSelection players = new frmPlayerEntryAndSelection();
			if (players.ShowDialog() != DialogResult.OK)
				return;
			frmVeshtzee game = new frmVeshtzee();
			for (int i = 0; i < players.PlayerList.Count; i++)
			{
				game.NewTurn(players.PlayerName(i));
				game.ShowDialog();
				players.SetHighScore(i, game.Total);
			}
			players.UpdateFile();
		}
	}
}
