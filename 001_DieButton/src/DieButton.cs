/*
 * Shows one die as a button that moves through three states: in the cup, rolled and saved. RollIt
 * draws a value from a random generator shared by all dice and shows the matching face image. A
 * click toggles a rolled die to saved by sliding it right by the shift, and back again.
 * PickUpRolled returns only rolled dice to the cup, while PickItUp resets a die in any state to
 * the cup at its home point.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DieButton
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 is not a named state; the constructor sets
	/// incup explicitly.
	/// </summary>
	public enum dieState
	{ incup=1, rolled, saved, };
	public enum diePosition
	{ home=1,shifted };

	/// <summary>
	/// Summary description for TDieButton. This button control is for
	/// games such as YetZee and Yahtzee where the user plays with le
	/// dice.
	/// </summary>
	public class TDieButton : System.Windows.Forms.Button
	{
		readonly public int InstanceID;
		/// <summary>
		/// Static counter feeding InstanceID, so dice get 0, 1, 2 and so on in creation order.
		/// </summary>
		private static int NextInstanceID = 0;
		private static long ClassInstanceCount = 0L;

		private System.ComponentModel.IContainer components;
		private int itsValue;
		private dieState itsState;
		private static Random myRandInstance;
		private Point homePoint;
		private Point shiftedPoint;
		private diePosition itsPosition;
		private System.Windows.Forms.ImageList imageList1;

		/// <summary>
		/// A new die is numbered, shares the one random generator and starts in the cup at home.
		/// </summary>
		public TDieButton()
		{
			InitializeComponent();
			// Only the first die creates the generator; later dice reuse it.
			if( myRandInstance == null )
				myRandInstance = new Random();
			InstanceID = NextInstanceID++;
			ClassInstanceCount++;
			itsState = dieState.incup;
			itsPosition = diePosition.home;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			ShiftIt ();
		}

		public void RollIt()
		{
			if( itsState==dieState.incup ){
				// The upper bound is exclusive, so values run from 1 to 6 and the image index
				// below runs from 0 to 5.
				itsValue = myRandInstance.Next(1,7);
				this.Text = "";
				itsState = dieState.rolled;
				itsPosition = diePosition.home;
				this.BackColor = Color.White;
				this.Image = imageList1.Images[itsValue-1];
				this.Visible = true;
			}
		}

		public void PickUpRolled()
		{
			// Saved dice stay on the table; only rolled ones go back to the cup.
			if( itsState==dieState.rolled ){
				this.Visible = false;
				itsPosition = diePosition.home;
				itsState = dieState.incup;
			}
		}

		public bool isInCup
		{
			get
			{
				if( itsState == dieState.incup )
					return true;
				return false;
			}
			set
			{
				// Setting false is ignored; the state changes only when true is set.
				if( value )
				itsState = dieState.incup;
			}
		}
		public bool isSaved
		{
			get
			{
				if( itsState == dieState.saved )
					return true;
				return false;
			}
		}
		public bool isRolled
		{
			get
			{
				if( itsState == dieState.rolled )
					return true;
				return false;
			}
		}

		public int theValue
		{
			get
			{
				return itsValue;
			}
		}

		public diePosition thePosition {
			get
			{
				return itsPosition;
			}
			set
			{
				itsPosition = value;
				if( itsPosition == diePosition.shifted )
				{
					this.Top = shiftedPoint.Y;
					this.Left = shiftedPoint.X;
				}
				else
				{
					this.Top = homePoint.Y;
					this.Left = homePoint.X;
				}
			}
		}
		public void PickItUp()
		{
			this.Visible = false;
			itsState = dieState.incup;
			itsPosition = diePosition.home;
			this.Top = homePoint.Y;
			this.Left = homePoint.X;
		}
		public void ShiftIt()
		{
			// Only the horizontal position changes, and a die in the cup is left untouched.
			if( itsState==dieState.rolled )
			{
				this.Left = shiftedPoint.X;
				itsState = dieState.saved;
			}
			else if( itsState==dieState.saved )
			{
				this.Left = homePoint.X;
				itsState = dieState.rolled;
			}
		}

		public Point theHomePoint
		{
			get
			{
				return homePoint;
			}
			set
			{
				// Also moves the control and recomputes the shifted point from the current shift,
				// so home (10,20) with shift 50 gives (60,20).
				homePoint = value;
				this.Top = homePoint.Y;
				this.Left = homePoint.X;
				shiftedPoint.X = homePoint.X + shift;
				shiftedPoint.Y = homePoint.Y;
			}
		}
		public int shift;
		public int theShift
		{
			get
			{
				return shift;
			}
			set
			{
				// Recomputes the shifted point but does not move the control.
				shift = value;
				shiftedPoint.X = homePoint.X + shift;
				shiftedPoint.Y = homePoint.Y;
			}
		}
		public Point theShiftedPoint
		{
			get
			{
				return shiftedPoint;
			}
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposing the container also releases the image list that InitializeComponent
				// created in it.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TDieButton));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(48, 48);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
		}
		#endregion
	}
}
