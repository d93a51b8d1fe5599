/*
 * Draws a power trace over a grid inside a Windows Forms control. It writes pixels straight into
 * byte buffers and then overlays text with GDI+. Each paint runs three steps in order. InitGrid
 * rebuilds the background bytes, but only when SetGrid is raised: at construction, on resize or
 * after RedrawGrid. DrawData copies those bytes into a working buffer, draws the hold traces, main
 * trace, markers and channel-power lines into it, blits the result and adds text overlays.
 * DrawMkLabels then writes the marker readouts. InitGrid sets bound_left, bound_right, b_top and
 * b_bottom, so CalculatePoint and the clipping code see real plot edges only after the first
 * paint. With NoGraph set, the plot area shows a decoded battery information page instead of a
 * trace.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Drawing.Text;


namespace VECTOR
{
    /// <summary>
    /// Summary description for PlotterControl.
    /// </summary>
	public class EVRIVEX_PwrPlotterControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Channel-power boundary lines other than the central pair are drawn dashed only while
		/// PowerValues holds fewer entries than this count. At or above it, only the central
		/// channel's solid lines and top edge are drawn.
		/// </summary>
		private const int MAXCPVisualizzati = 208;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		


		//property variables
		private int divX=10; //Number of divisions in the x axis
		/// <summary>
		/// DrawLabels writes divY + 1 value labels. InitGrid splits the plot height into divY rows
		/// of equal integer height, so divY must be non-zero before the first paint.
		/// </summary>
		private int divY=10; //Number of divisions in the y axis
		private int borderLeft=10; //Number of pixels between plotter left border and plotted curve borrder
		private int borderRight=10; //Number of pixels between plotter right border and plotted curve borrder
		private int borderBottom=10; //Number of pixels between plotter bottom edgeand plotted curve borrder 
		private int borderTop=10; //Number of pixels between plotter top edgeand plotter grid
		/// <summary>
		/// Read only by InitGrid, so a new background appears only after the grid is rebuilt
		/// through RedrawGrid or a resize.
		/// </summary>
		private System.Drawing.Color bkgColor=Color.Black; //Background color
		private System.Drawing.Color refColor1=Color.Khaki; //Reference shadow color
		private System.Drawing.Color refColor2=Color.LightCoral; //Reference color
		private System.Drawing.Color gridColor=Color.Gray;   //Grid color
		private System.Drawing.Color refLineColor=Color.White;   //Reference line color
		/// <summary>
		/// Used for delta-marker strings, the date and time, the offset marker triangle and the
		/// battery page text.
		/// </summary>
		private System.Drawing.Color noteColor=Color.Lime;
		private System.Drawing.Color noteColor2=Color.Cyan;
		private System.Drawing.Color pkColor=Color.OrangeRed;
		private System.Drawing.Color avColor=Color.DodgerBlue;
		private double xRangeStart=0; //Left value of the x axis
		private double xRangeEnd=400; //Right value of the x axis
		private string pointPerDivString="xxxMHz/Div"; //Points per division string to be shown in the axis
		private string powerString="Power: 107 dBµV";
		private string rxAttString="RX Atten: 10 dB";
		/// <summary>
		/// DrawMkLabels spaces marker readout rows by this font's Height even though the readouts
		/// are drawn with fontMarker.
		/// </summary>
		private System.Drawing.Font fontAxis = new Font("Arial",10); //Font for the axis values
        private System.Drawing.Font fontMarker = new Font("Courier",10);
		/// <summary>
		/// Text drawn in a dark box at CursorStringPoint when CursorStringEnabled is set. It is
		/// changed only through SetCursorString.
		/// </summary>
		private string CursorString = "";
        public Color CursorStringColor = Color.LightYellow;
        /// <summary>
        /// DrawData moves this point back inside the control whenever the string would overflow the
        /// right or bottom edge. The clamped position persists for later paints.
        /// </summary>
        public Point CursorStringPoint = new Point(0, 0);
        public Font CursorStringFont = new Font("Arial", 8);
        public Font CursorStringBoldFont = new Font("Arial", 9, FontStyle.Bold);
        public Font CursorStringFontM = new Font("Arial", 7);
        public Font CursorStringBoldFontM = new Font("Arial", 8, FontStyle.Bold);
        public Font AvgStringFont = new Font("DejaVu Sans Mono", 8);

        [Category("Axis")]
		public int DivX 
		{
			get { return divX; }
			// Does not repaint. Vertical grid lines are baked into the background, so a new count
			// shows only after the grid is rebuilt.
			set { divX = value; }
		}
		[Category("Axis")]
		public int DivY 
		{
			get { return divY; }
			// The repaint rescales the trace at once, because CalculatePoint reads divY on every
			// call. The baked grid rows and value labels keep the old count until SetGrid is
			// raised.
			set { divY = value;this.Invalidate(); }
		}
		[Category("Axis")]
		public int BorderLeft
		{
			get { return borderLeft; }
			// The repaint alone does not move the plot edges. bound_left, bound_right, b_top and
			// b_bottom are recomputed only in InitGrid, while CalculatePoint also reads borderLeft
			// and borderTop directly.
			set { borderLeft = value; this.Invalidate(); }
		}
		[Category("Axis")]
		public int BorderRight
		{
			get { return borderRight; }
			set { borderRight = value; this.Invalidate(); }
		}
		[Category("Axis")]
		public int BorderBottom
		{
			get { return borderBottom; }
			set { borderBottom = value; this.Invalidate(); }
		}
		[Category("Axis")]
		public int BorderTop
		{
			get { return borderTop; }
			set { borderTop = value; this.Invalidate(); }
		}
		[Category("Colors")]
		public System.Drawing.Color BkgColor
		{
			get { return bkgColor; }
			// Colour setters do not repaint. Grid and background colours are baked into the cached
			// bytes when InitGrid runs.
			set { bkgColor = value; }
		}
		[Category("Colors")]
		public System.Drawing.Color RefColor1
		{
			get { return refColor1; }
			set { refColor1 = value; }
		}
		[Category("Colors")]
		public System.Drawing.Color RefColor2
		{
			get { return refColor2; }
			set { refColor2 = value; }
		}
		[Category("Colors")]
		public System.Drawing.Color GridColor
		{
			get { return gridColor; }
			set { gridColor= value; }
		}
		[Category("Colors")]
		public System.Drawing.Color RefLineColor
		{
			get { return refLineColor; }
			set { refLineColor= value; }
		}
		[Category("Colors")]
		public System.Drawing.Color NoteColor
		{
			get { return noteColor; }
			set { noteColor= value; }
		}
		[Category("Colors")]
		public System.Drawing.Color NoteColor2
		{
			get { return noteColor2; }
			set { noteColor2 = value; }
		}
		[Category("Colors")]
		public System.Drawing.Color PkColor
		{
			get { return pkColor; }
			set { pkColor= value; }
		}
		[Category("Colors")]
		public System.Drawing.Color AvColor
		{
			get { return avColor; }
			set { avColor= value; }
		}
		[Category("Axis"),
		Description("The start of the data range on the x axis")] 
		public double XStart
		{
			get { return xRangeStart; }
			// CalculatePoint reads this on every call. If it equals XStop, the division there
			// yields an infinite or undefined value, Convert.ToInt32 throws, and CalculatePoint
			// returns Point.Empty. For that reason the marker and grid code take a separate path
			// when start and stop are equal.
			set { xRangeStart = value; }
		}
		[Category("Axis")]
		public double XStop
		{
			get { return xRangeEnd; }
			set { xRangeEnd = value; }
		}
		[Category("Axis")]
		public string PointDivString
		{
			get { return pointPerDivString; }
			set { pointPerDivString = value; }
		}
		[Category("Labels")]
		public string PowerString
		{
			get { return powerString; }
			set { powerString = value; }
		}
		[Category("Labels")]
		public string RxAttString
		{
			get { return rxAttString; }
			set { rxAttString = value; }
		}
		[Category("Labels")]
		public System.Drawing.Font FontAxis
		{
			get { return fontAxis; }
			// The repaint does not redraw the value labels, which are baked into the background by
			// InitGrid, until the grid is rebuilt.
			set { fontAxis = value; this.Invalidate(); }
		}
		[Category("Labels")]
		public System.Drawing.Font FontMarker
		{
			get { return fontMarker; }
			set { fontMarker = value; this.Invalidate(); }
		}
		/// <summary>
		/// Used for the points-per-division caption instead of fontAxis when
		/// EnableBigFont_PointPreDiv is set.
		/// </summary>
		public Font FontAxisBig = new Font("Arial",14); //Font for the axis values
		public bool StationDisplayEnable = true;
		/// <summary>
		/// Number of text rows that station labels cycle through when StationDisplayAngle lies
		/// strictly between -45 and 45 degrees.
		/// </summary>
		private int DisplayRowsCount=3;
		public double msPointPeriod=2; //time between points in ms
		public bool CursorStringEnabled=false;
		public bool EnableBigFont_PointPreDiv = false;
		/// <summary>
		/// Each entry supplies Frequency, Text and VectorIdx to DisplayContactList. A null list or
		/// an index outside Ydata throws there, and the error is written to the console.
		/// </summary>
		public List<StationContact> StationContactList;
		public bool DisplayStationContactList;
		/// <summary>
		/// Angle in degrees passed to Graphics.RotateTransform. It also selects between the
		/// row-cycling layout and the width-stacked layout of station labels.
		/// </summary>
		public float StationDisplayAngle;
		public bool DisplayStartFreq;
		public bool DisplayMaxLev;
		/// <summary>
		/// Chooses the unit caption and numeric format through UnitaMisura for both the value
		/// labels and the max-level caption.
		/// </summary>
		public TracePwrUnits DataFormat;
		public bool ViewTaraturaEnabled;
		public bool DrawZoomRect;
		public bool ZoomEnabled;
		/// <summary>
		/// Only the X coordinates are used. The zoom rectangle always spans the full plot height.
		/// </summary>
		public Point StartZoomPoint;
		public Point StopZoomPoint;
		/// <summary>
		/// Plot edges in pixels, written by InitGrid: bound_left equals borderLeft, bound_right is
		/// Width - borderRight, b_top equals borderTop and b_bottom is Height - borderBottom - r_y.
		/// </summary>
		public int bound_left;
		public int bound_right;
		public int b_top;
		public int b_bottom;
		public bool DisplayStopFreq = true;
		public string stopFreqString = "";
		public string startFreqString = "";
		/// <summary>
		/// Shown with one decimal and the current unit when DisplayMaxLev is set. This control only
		/// displays it and never computes it.
		/// </summary>
		public double MaxLevelPloted = -200;
		#region DisplayMk
        public enum MarkerLayouts { OneColumnTopLeft, OneColumnTopRight, OneColumnBottomLeft, OneColumnBottomRight, TwoColumnsTop, TwoColumnsBottom };
		
		
		/// <summary>
		/// Controls where DrawMkLabels stacks marker readouts. The two-column layouts show only
		/// markers 1–4.
		/// </summary>
		public MarkerLayouts MarkerLayout = MarkerLayouts.TwoColumnsTop;
            
		
		
		public int LabelBorder = 8; //pixels between the labels and the first grid column


		#region Gestione Stringe Markers Delta
		/// <summary>
		/// DrawMkLabels reads indices 0 to 6, so the list must keep seven entries. The constructor
		/// fills them with empty strings, and empty entries are skipped.
		/// </summary>
		public List<string> DeltaMkStringList = new List<string>(7);
		#endregion
		#endregion
		
		/// <summary>
		/// Grid division, counted up from the bottom, where the reference line sits. The bottom of
		/// the scale is RefLevel - RefPosition * PointPerDiv. For example, RefLevel 0, RefPosition
		/// 10 and PointPerDiv 5 give a bottom of -50 and a top of 0 with ten divisions.
		/// </summary>
		public double RefPosition = 10;
		/// <summary>
		/// Value units per vertical division. Together with divY it sets the full vertical span,
		/// for example 5 × 10 = 50.
		/// </summary>
		public double PointPerDiv = 5;

        #region DATI CP
        public Color CPgridColor = Color.Orange;
        public Color CPlblColor = Color.Orange;
        #endregion

		
        public bool ViewTrigger = false;
        /// <summary>
        /// Level, in trace units, of the horizontal trigger line that DrawData draws when
        /// ViewTrigger is set.
        /// </summary>
        public double TrigLevel = 0;


        /// <summary>
        /// The trace loop runs over Xdata.Length - 1 segments and indexes Ydata at the same
        /// positions, so Ydata must be at least as long as Xdata. While Xdata is null, no trace,
        /// markers or channel lines are drawn.
        /// </summary>
        public double [] Xdata; //x values per point
		public double [] Ydata; //y values per point
		
		
        
		public Color DataDrawColor = Color.Yellow; //trace color
		public Color MKDrawColor = Color.Yellow;
		/// <summary>
		/// Combined with RefPosition and PointPerDiv to give the bottom and top values of the
		/// vertical scale.
		/// </summary>
		public double RefLevel; //ref level in the same units as sdata
		public bool CwLabelVisible = false;
		public int CalStatus;

		public string StrDemo;
        public bool ExtRef = false;
		

		#region Marker
		//Offset marker
		public double HOffset=0;
		
		/// <summary>
		/// Half-width and height in pixels of the triangles drawn for markers, the trigger and the
		/// scan position.
		/// </summary>
		private int MkSize = 5; // size of mkr box
						
		/// <summary>
		/// Eight markers are created in the constructor. The drawing loops index them 0 to 7.
		/// </summary>
		public Marker[] markers;
		
		#endregion
		
		
		//private buffers
		private Bitmap b_grid; //the grid bitmap in background
		/// <summary>
		/// Cached background bitmap, recreated by InitGrid.
		/// </summary>
		private Bitmap b_data; //backbuffer
		/// <summary>
		/// Working bitmap. DrawData copies the finished rgbValues into it on every paint before
		/// drawing it to the screen.
		/// </summary>
		private Bitmap b_data1; //backbuffer
		private BitmapData	bmpGridData = null;
		/// <summary>
		/// After InitGrid this holds the unlocked lock data of b_data1. DrawLine uses its Stride
		/// before DrawData locks the bitmap again.
		/// </summary>
		private BitmapData	bmpData1 = null;

		/// <summary>
		/// Working pixel buffer. On each paint it is reset from rgbGridValues, and the Bresenham
		/// routines then write trace pixels into it.
		/// </summary>
		private byte[] rgbValues;
		/// <summary>
		/// Cached background bytes, grid plus value labels. Keeping this separate from rgbValues
		/// lets every paint start from a clean background without redrawing the grid.
		/// </summary>
		private byte[] rgbGridValues;
		/// <summary>
		/// Buffer length in bytes: bitmap stride times height.
		/// </summary>
		private int bytes_grid;

        /// <summary>
        /// Set by the constructor, RedrawGrid and Resize, and cleared at the end of InitGrid. While
        /// it is false, the cached buffers are reused.
        /// </summary>
        private bool SetGrid;
        private int r_x;
        /// <summary>
        /// Remainder pixels left when the plot height is divided by divY. InitGrid subtracts it
        /// from b_bottom so that every row has the same integer height.
        /// </summary>
        private int r_y;


		/// <summary>
		/// In End mode, the index where valid samples begin in Ydata. It falls from Ydata.Length
		/// toward 0 as AddData fills the array from the right.
		/// </summary>
		private int TraceStartIndex=0;
		/// <summary>
		/// In Begin mode, the number of valid samples at the start of Ydata. DrawData also uses it
		/// as the x value for the right end of the trigger line.
		/// </summary>
		private int TraceLength=0;
        

		public bool ShowCalStatus = true;
		/// <summary>
		/// Begin fills Ydata from index 0 onward. End appends at the last index and shifts older
		/// samples left.
		/// </summary>
		public PowerPlotStarPosition PlotStartPosition = PowerPlotStarPosition.End;
		public bool DisplayDateTime = true;
        /// <summary>
        /// Raw battery record decoded by DecodeBatteryInfo for the NoGraph page. It must hold at
        /// least 118 bytes, the highest index read being 117.
        /// </summary>
        public byte[] InfoBatteria = null;
        /// <summary>
        /// Captions parallel to the 28 strings returned by DecodeBatteryInfo. DrawInfoPower pairs
        /// them by index.
        /// </summary>
        public string[] info2 = new string []{"BATTERY INFO - FW ver:","Level Battery:" ,"State:" ,"State VNA:" ,"State Charge:" ,"State MB:" ,"Charge Time Cnt (sec):" ,"Discharge Time Cnt (sec):" ,"Time Power off:" ,"Work Time - h:min:" ,"Time charge - h:min:" ,"Discharge Time - h:min:" ,"Charge completed cicles:" ,"Charge cicles number:" ,
        "FLAG: " ,
        "V_INPUT (V):" ,"V_BATA (V):" ,"V_BATB (V):" ,"I_BATA (A):" ,"I_BATB (A):" ,"USB_IOUT (A):" ,"USB_VBUS (V):" ,"1V8FB (V):" ,"5VFB (V):" , "12VFB (V):" , "NTC1 (°):" , "NTC2 (°):" , "NTCB:" ,};
		StringFormat alignFormatToRight = new StringFormat();
		#region DATI SCANSIONE
		public bool NoGraph = false;
        public bool ViewScanFreq = false;
		/// <summary>
		/// X-axis value at which a small downward wedge is drawn at the top of the plot when
		/// ViewScanFreq is set.
		/// </summary>
		public int PointView_ToScan = 0;
		#endregion
		
		#region DATI CP
		public bool EnableCP = false;
		
		public bool ViewMultiCP = false;
		public bool ViewMultiCPLbl = false;

        /// <summary>
        /// One value per channel. DrawCPlist reads CoordXPowerVal at i and i + 1 for each index i,
        /// so CoordXPowerVal must have one more entry than PowerValues.
        /// </summary>
        public float[] PowerValues = null;
		public float[] PowerValuesMaxHold = null;
		public float[] PowerValuesMinHold = null;
		public bool EnCPMaxHold = false;
		public bool EnCPMinHold = false;
		public Color ColorMaxHold = Color.Red;
		public Color ColorMinHold = Color.LightBlue;
        /// <summary>
        /// Pixel x positions of channel boundaries. An entry of -1 marks a boundary that is not
        /// drawn, and no label is drawn for any channel that touches it.
        /// </summary>
        public double [] CoordXPowerVal = null;
		#endregion

		#region DATI MINMAX HOLD
		public bool ViewMinMaxHold = false;
		public bool EnMaxHold = false;
		public bool EnMinHold = false;
        /// <summary>
        /// Max- and min-hold traces, drawn against Xdata. Only the shorter length of each pair is
        /// used.
        /// </summary>
        public double [] YdataMaxH = null;
        public double [] YdataMinH = null;
		#endregion
		
        public EVRIVEX_PwrPlotterControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();


		
			// UserPaint and AllPaintingInWmPaint route all drawing through the Paint handler.
			// DoubleBuffer avoids flicker, because text is drawn after the bitmap blit.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true); 


            // Placeholder so that InitData and AddData have an array to work on before a caller
            // assigns real data.
            this.Ydata = new double[4];
			CreateMarkers();
			// DrawMkLabels reads seven delta strings by index, so the list is filled to that size
			// here.
			for (int i=0;i<7;i++)
			{
				DeltaMkStringList.Add("");
			}
			// Forces the first paint to allocate the bitmaps and byte buffers through InitGrid.
			SetGrid = true;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	 
		#region Graph related functions
		/// <summary>
		/// Clears the data and reinitilizes the plotter
		/// </summary>
		public void InitData()
		{
			// Begin mode restarts filling from index 0.
			if(PlotStartPosition==PowerPlotStarPosition.Begin)
			{	
				TraceStartIndex=0;
				TraceLength=0;
			}
			// End mode sets the start index past the end, so the first AddData writes the last
			// slot.
			if(PlotStartPosition==PowerPlotStarPosition.End)
			{
				TraceStartIndex=Ydata.Length;
				TraceLength=Ydata.Length;
			}
			// Fills the array with the level divY divisions below RefLevel. For example, RefLevel
			// 0, PointPerDiv 5 and DivY 10 give -50.
			double tmpPwr = RefLevel - PointPerDiv * DivY;
			for(int i=0;i<Ydata.Length;i++)
			{
				Ydata[i] = tmpPwr;
			}
		}
		/// <summary>
		/// Adds a new data to the traces
		/// </summary>
		/// <param name="NewMeas"></param>
		public void AddData(double NewMeas)
		{
			// Begin mode: the trace grows left to right until the array is full. After that, each
			// new sample shifts everything left by one and is written to the last slot.
			if(PlotStartPosition==PowerPlotStarPosition.Begin)
			{
				if(TraceLength==0)
				{
					Ydata[TraceLength++]=NewMeas;
				}
				else if(TraceLength<Ydata.Length)
				{
					TraceLength++;
					Ydata[TraceLength-1]=NewMeas;
				}
				else
				{
					// The array is full, so the oldest sample at index 0 is dropped.
					Array.Copy(Ydata,1,Ydata,0,Ydata.Length-1);
					Ydata[TraceLength-1]=NewMeas;
				}
			}
			// End mode: the newest sample always lands in the last slot and earlier samples slide
			// left. For example, with Length 4 after InitData, the first call writes index 3 and
			// moves the start to 3. The second call copies index 3 to index 2, writes the new
			// sample at index 3 and moves the start to 2.
			if(PlotStartPosition==PowerPlotStarPosition.End)
			{
				if(TraceStartIndex>0)
				{
					// Only the filled tail, from TraceStartIndex onward, is shifted one slot left.
					// The unused head is left alone.
					int count = Ydata.Length - TraceStartIndex;
					Array.Copy(Ydata,TraceStartIndex,Ydata,TraceStartIndex-1,count);
					TraceStartIndex--;
				}
				else
				{
					// The array is full, so the whole trace scrolls left by one.
					Array.Copy(Ydata,1,Ydata,0,Ydata.Length-1);
				}
				Ydata[Ydata.Length-1]=NewMeas;
			}
		}

		public void SetCursorString( string str ,Color col)
		{
			CursorString = str;
			CursorStringColor = col;
		}
		/// <summary>
		/// Same mapping as CalculatePoint, but the value is taken from Ydata[index] and there is no
		/// exception guard. An index outside Ydata, or equal XStart and XStop, throws to the
		/// caller.
		/// </summary>
		public System.Drawing.Point CalcPointFunction(double freq,int index)
		{
			System.Drawing.Point point = new Point(0,0);
			double YReflv = RefLevel - RefPosition * PointPerDiv;
			double YTopLv = YReflv + divY*PointPerDiv;
			point.X = Convert.ToInt32( bound_left + (freq-xRangeStart)/(xRangeEnd-xRangeStart)*(bound_right-borderLeft))   ;
			point.Y = Convert.ToInt32( b_bottom -  ((Ydata[index] - YReflv)/(YTopLv-YReflv))*(b_bottom-borderTop) )  ;
			return point;
		}
		/// <summary>
		/// Maps an axis value pair to pixels. X scales linearly from xRangeStart..xRangeEnd onto
		/// bound_left plus the plot width. Y scales from the bottom value YReflv up to YTopLv onto
		/// b_bottom..borderTop. For example, with YReflv -50, YTopLv 0, b_bottom 500 and borderTop
		/// 10, a value of -25 maps to 500 - 0.5 × 490 = 255. Values outside the range map outside
		/// the plot, and callers clip them.
		/// </summary>
		public Point CalculatePoint(double x,double y)
		{
			Point pTmp;
			pTmp = new Point();
			double YReflv = RefLevel - RefPosition * PointPerDiv;
			double YTopLv = YReflv + divY*PointPerDiv;
			try
			{
				pTmp.X = Convert.ToInt32( bound_left + (x-xRangeStart)/(xRangeEnd-xRangeStart)*(bound_right-borderLeft))   ;
				pTmp.Y = Convert.ToInt32( b_bottom -  ((y - YReflv)/(YTopLv-YReflv))*(b_bottom-borderTop) )  ;
			}
			catch(Exception)
			{
				return Point.Empty;
			}
			return pTmp;
		}

        /// <summary>
        /// Writes station names above the trace at each contact's frequency, with a leader line
        /// from the label down to the trace value. Near-horizontal angles cycle the labels through
        /// DisplayRowsCount rows. Steeper angles offset each label by its own text width.
        /// </summary>
        private void  DisplayContactList( Graphics g )
		{

			String txt = "";
			int idx = 0;
			int y = 0;
			int rowIdx = 0;
			double oldFreq = 0;
            int yEqCounter = 0;
            double YReflv = RefLevel - RefPosition * PointPerDiv;
            double YTopLv = YReflv + divY * PointPerDiv;
	
			if(StationDisplayEnable)
			{
			  try
			  {
                  // Starting at the middle row and incrementing before use gives a row sequence of
                  // 2, 3, 1, 2, … for three rows.
                  rowIdx = Convert.ToInt32(DisplayRowsCount / 2);
                  double tmpf = 0;
                  if (StationDisplayAngle < 45 && StationDisplayAngle > -45)
                  {
                      foreach (StationContact contact in StationContactList)
                      {

                          // The contact frequency is scaled by 1e-6 before it is compared with the
                          // axis range. The TryParse call passes the value through its string form
                          // and leaves 0 if parsing fails.
                          tmpf = contact.Frequency * 1e-6;
                          Double.TryParse(tmpf.ToString(), out tmpf);
                          if (tmpf >= xRangeStart && tmpf <= xRangeEnd)
                          {
                              idx = CalculatePoint(tmpf, YTopLv).X;
                              txt = contact.Text;

                              // Wraps the row index so labels cycle through rows 1 to
                              // DisplayRowsCount. Row 0 is never used, because the increment
                              // follows the reset.
                              if (rowIdx >= DisplayRowsCount)
                                  rowIdx = 0;
                              if (rowIdx < DisplayRowsCount)
                                  rowIdx++;

                              y = BorderTop + rowIdx * CursorStringFont.Height;
                              oldFreq = tmpf;
                              SizeF stringSize = g.MeasureString(txt, CursorStringFont);
                              // The target point is rotated by the opposite angle before
                              // RotateTransform is applied. After the transform, the text lands at
                              // the unrotated position, centred on the contact and ending just
                              // above row y.
                              float angle = -1 * StationDisplayAngle * (float)(Math.PI / 180);
                              g.RotateTransform(StationDisplayAngle);

                              float x = (float)((idx - stringSize.Width / 2) * Math.Cos(angle) - (y - stringSize.Height) * Math.Sin(angle));
                              float newy = (float)((idx - stringSize.Width / 2) * Math.Sin(angle) + (y - stringSize.Height) * Math.Cos(angle));
                              //Draw string to screen.
                              Brush brush = new SolidBrush(System.Drawing.Color.FromArgb(255, CursorStringColor.R, CursorStringColor.G, CursorStringColor.B));
                              g.DrawString(txt, CursorStringFont, brush, x, newy);
                              // The transform is reset before the leader line is drawn, so the
                              // line is drawn in unrotated pixel coordinates.
                              g.ResetTransform();
                              double YVal = Ydata[contact.VectorIdx];
                              // The trace value is clamped to the visible scale, so the leader
                              // line stops inside the plot. It ends 5 pixels above the point.
                              if (YVal < YReflv)
                                  YVal = YReflv;
                              if (YVal > YTopLv)
                                  YVal = YTopLv;
                              int y1 = CalculatePoint(idx, YVal).Y - Convert.ToInt32(5);
                              g.DrawLine(new Pen(brush), idx, y, idx, y1);

                          }
                      }
                      return;
                  }
                  // Steep-angle layout. Each label's vertical offset is its measured text width,
                  // so a rotated label of any length ends near the same baseline.
                  foreach (StationContact contact in StationContactList)
                  {

                      tmpf = contact.Frequency * 1e-6;
                      if (tmpf >= xRangeStart && tmpf <= xRangeEnd)
                      {
                          idx = CalculatePoint(tmpf, YTopLv).X;
                          txt = contact.Text;
                          // A contact is skipped when its frequency equals the previously labelled
                          // one, so consecutive entries at the same frequency are labelled once.
                          if (oldFreq != tmpf)
                          {
                              //angle=90
                              y = borderTop + (int)g.MeasureString(txt, CursorStringFont).Width + yEqCounter;
                              oldFreq = tmpf;
                              SizeF stringSize = g.MeasureString(txt, CursorStringFont);
                              float angle = -1 * StationDisplayAngle * (float)(Math.PI / 180);
                              g.RotateTransform(StationDisplayAngle);

                              float x = (float)((idx - stringSize.Width / 2) * Math.Cos(angle) - (y - stringSize.Height) * Math.Sin(angle));
                              float newy = (float)((idx - stringSize.Width / 2) * Math.Sin(angle) + (y - stringSize.Height) * Math.Cos(angle));
                              //Draw string to screen.
                              Brush brush = new SolidBrush(System.Drawing.Color.FromArgb(255, CursorStringColor.R, CursorStringColor.G, CursorStringColor.B));
                              g.DrawString(txt, CursorStringFont, brush, x, newy);
                              g.ResetTransform();
                              double YVal = Ydata[contact.VectorIdx];
                              if (YVal < YReflv)
                                  YVal = YReflv;
                              if (YVal > YTopLv)
                                  YVal = YTopLv;
                              int y1 = CalculatePoint(idx, YVal).Y - Convert.ToInt32(5);
                              g.DrawLine(new Pen(brush), idx, y, idx, y1);

                          }
                      }
                  }
			  }
			  catch(Exception ex)
			  {
				  System.Console.WriteLine(ex.Message);
			  }
			}

		}
		private void  CreateMarkers()
		{
			markers = new Marker [8];
			for(int i=0;i<markers.Length;i++)
			{
				markers[i] = new Marker();
			}

		}
		/// <summary>
		/// Scales a value in watts to a readable unit with three decimals. For example, 2.5e-4 is
		/// below 1e-3, so it becomes 250.000µW. Zero and negative values fall into the first branch
		/// and are shown in nW.
		/// </summary>
		private static string FormatWattMeas(double val)
		{

			string retStr=""; //for returning Units in Watt
			if(val<1e-6) //less then a uWatt
			{
				val /= 1e-9;
				retStr = val.ToString("##0.000")+ "nW";
			}
			else if(val<1e-3)//from uWatt to < mWatt
			{
				val /= 1e-6;
				retStr = val.ToString("##0.000")+ "µW";
			}
			else if (val < 1) //from mWatt to < Watt
			{
				val /= 1e-3;
                retStr = val.ToString("##0.000") + "mW";
            }
			else //More then a Watt
			{
				retStr = val.ToString("##0.000")+ "W";
			}

			return retStr;
		}


        public void RedrawGrid()
        {
            // Only raises the flag. The rebuild happens in InitGrid during the next paint.
            SetGrid = true;
        }

        /// <summary>
        /// Enables the stacked marker readouts in DrawMkLabels. The small numbers above the markers
        /// are drawn regardless of this flag.
        /// </summary>
        public bool MkOnScreen = true;
		public bool EnableDeltaMarkerStr = true;
		/// <summary>
		/// Writes a small downward-pointing triangle, 6 pixels wide and 8 tall, with its tip at the
		/// given point. It is drawn only when HOffset lies within the x range.
		/// </summary>
		private void  DrawOffsetMk(int p1X, int p1Y)
		{
			if(HOffset>=xRangeStart && HOffset<=xRangeEnd)
			{
                int p2X = p1X - 3;
                int p2Y = p1Y - 8;
                int p3X = p1X + 3;
				int p3Y = p2Y;
				DrawLine(p1X,p1Y,p2X,p2Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
				DrawLine(p2X,p2Y,p3X,p3Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
				DrawLine(p3X,p3Y,p1X,p1Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
			}
		}
		private void  DrawMk(int MkIdx)
		{
			double YReflv = RefLevel - PointPerDiv * RefPosition;
			double YTopLv = YReflv + divY*PointPerDiv;

			int mkpos = markers[MkIdx].FreqVectorIdx.UiVal; 
			
			


			// The marker is drawn only when its index is inside Xdata and its point lies inside
			// both axis ranges. Off-scale markers simply disappear.
			if(mkpos>=0 && mkpos<Xdata.Length &&  Xdata!=null && Ydata!=null && Xdata[mkpos]>=xRangeStart && Xdata[mkpos]<=xRangeEnd && Ydata[mkpos]>=YReflv  && Ydata[mkpos]<=YTopLv)
			{

                Point p;
                p = new Point();
                // With equal start and stop, CalculatePoint cannot scale x. The points are instead
                // spread evenly across the control width by index. For example, 401 points over a
                // width of 1004 pixels are about 2.51 pixels apart.
                if (xRangeEnd != xRangeStart)
                {
                    p = CalculatePoint(Xdata[mkpos], Ydata[mkpos]);
                }
                else
                {
                    double larghezzaGrafico = this.Width - borderRight - borderLeft;
                    double passoPunti = larghezzaGrafico / ((double)Ydata.Length - 1);
                    p.X = Convert.ToInt32(borderLeft + passoPunti * mkpos);
                    p.Y = Convert.ToInt32(b_bottom - ((Ydata[mkpos] - YReflv) / (YTopLv - YReflv)) * (b_bottom - borderTop));
                }
                int p1X = p.X + MkSize;
                int p1Y = p.Y - MkSize;
                int p2X = p.X - MkSize;
                int p2Y = p1Y;
                     DrawLine(p.X, p.Y, p1X, p1Y, MKDrawColor.R, MKDrawColor.B, MKDrawColor.G, bmpData1.Stride);
                     for (int i = 1; i <= MkSize; i++)
                     {
                         DrawLine(p.X - i, p.Y - i, p.X + i, p.Y - i, MKDrawColor.R, MKDrawColor.B, MKDrawColor.G, bmpData1.Stride);
                     }
                    DrawLine(p2X, p2Y, p.X, p.Y, MKDrawColor.R, MKDrawColor.B, MKDrawColor.G, bmpData1.Stride);
			}
		}
		


		/// <summary>
		/// Draw a line using bresemham's algorithm
		/// </summary>
		/// <param name="x0">Start x in chart coordinates</param>
		/// <param name="y0">Start y in chart coordinates</param>
		/// <param name="x1">End x in chart coordinates</param>
		/// <param name="y1">End y in chart coordinates</param>
		private void  DrawLine(int x0, int y0, int x1, int y1,byte r,byte b,byte g,int Stride)
		{
			// A zero-length line draws nothing, not even its single pixel.
			if (x0==x1 && y0==y1) 
				return;


			int temp,sincx,sincy,dx,dy,err,ax,ay;
			int PixelWidth = 4;
			dx = x1 - x0;     // Applicazione algoritmo di Bresenham
			sincx = dx>0 ? 1 : -1;  // per il disegno di una retta.
			if (dx<0) dx = -dx;

			dy = y1 - y0;     
			sincy = dy>0 ? 1 : -1; 
			if (dy<0) dy = -dy;

			// Doubled deltas keep the Bresenham error term in integers.
			ax = dx << 1;   
			ay = dy << 1;   

			// Shallow lines step one pixel in x per iteration, and y advances whenever the error
			// term goes non-negative.
			if (dy <= dx)
			{ 
				err = ay - dx; 
				int BitmapPos;
				for (;;) 
				{ 
					BitmapPos = y0 * Stride + x0 * PixelWidth;

					// Skips pixels whose byte offset would fall outside the buffer, so off-buffer
					// points are dropped instead of throwing.
					if (BitmapPos < rgbValues.Length -2 && BitmapPos > 0
						)
					{
						rgbValues[BitmapPos] = b;
						rgbValues[BitmapPos + 1] = g;
						rgbValues[BitmapPos + 2] = r;
					}
					if (x0 == x1)
						break;
					while (err >=0)
					{
						y0 += sincy; 
						err -= ax; 
					}
					x0 += sincx; 
					err += ay;
				}
			}
			else
			{
				// Steep lines swap the roles of x and y, so the loop steps once per row. From here
				// on, x0 holds the row and y0 the column, which is why the offset and the end test
				// are swapped.
				temp=x0; 
				x0=y0; 
				y0=temp;
				temp=dx;
				dx=dy;
				dy=temp; 
				temp=ax;
				ax=ay;
				ay=temp; 
				temp=sincx;
				sincx=sincy;
				sincy=temp; 
				err = ay - dx; 
				int BitmapPos;

				for (;;) 
				{ 
					BitmapPos = x0 * Stride + y0 * PixelWidth;
					if (BitmapPos < rgbValues.Length -2 && BitmapPos > 0
						)
					{
						rgbValues[BitmapPos] = b;
						rgbValues[BitmapPos + 1] = g;
						rgbValues[BitmapPos + 2] = r;
					}
					if (x0 == y1)
						break;
					while (err >=0)
					{
						y0 += sincy; 
						err -= ax; 
					}
					x0 += sincx; 
					err += ay;
				}
			}
		}

		/// <summary>
		/// Same Bresenham walk as DrawLine, but pixels alternate between dash_l1 drawn and dash_l2
		/// skipped. For example, 5 and 5 give five pixels on and five off. The dash counter only
		/// advances on pixels that fall inside the buffer.
		/// </summary>
		private void  DrawLineDashed(int x0, int y0, int x1, int y1,byte r,byte b,byte g,int Stride,int dash_l1,int dash_l2)
		{
			if (x0==x1 && y0==y1) 
				return;



			int temp,sincx,sincy,dx,dy,err,ax,ay;
			int PixelWidth = 4;
			int dashTmp=0;
			bool drawPt = true;
			dx = x1 - x0;     // Applicazione algoritmo di Bresenham
			sincx = dx>0 ? 1 : -1;  // per il disegno di una retta.
			if (dx<0) dx = -dx;

			dy = y1 - y0;     
			sincy = dy>0 ? 1 : -1; 
			if (dy<0) dy = -dy;

			ax = dx << 1;   
			ay = dy << 1;   

			if (dy <= dx)
			{ 
				err = ay - dx; 
				int BitmapPos;
				for (;;) 
				{ 
					BitmapPos = y0 * Stride + x0 * PixelWidth;

					if (BitmapPos < rgbValues.Length -2 && BitmapPos > 0)
                    {
                        //PUNTINI per LINEE CP
                        if (dashTmp < dash_l1)
                        {
                            drawPt = true;
                            dashTmp++;
                        }
                        else
                        {
                            drawPt = false;
                            dashTmp++;
                        }
                        if (dashTmp >= dash_l1 + dash_l2)
                            dashTmp = 0;


                        if (drawPt)
                        {
                            rgbValues[BitmapPos] = b;
                            rgbValues[BitmapPos + 1] = g;
                            rgbValues[BitmapPos + 2] = r;
                        }
                    }
					if (x0 == x1)
						break;
					while (err >=0)
					{
						y0 += sincy; 
						err -= ax; 
					}
					x0 += sincx; 
					err += ay;
				}
			}
			else
			{
				temp=x0; 
				x0=y0; 
				y0=temp;
				temp=dx;
				dx=dy;
				dy=temp; 
				temp=ax;
				ax=ay;
				ay=temp; 
				temp=sincx;
				sincx=sincy;
				sincy=temp; 
				err = ay - dx; 
				int BitmapPos;
				for (;;) 
				{ 
					BitmapPos = x0 * Stride + y0 * PixelWidth;

					if (BitmapPos < rgbValues.Length -2 && BitmapPos > 0)
                    {
                        //PUNTINI per LINEE CP
                        if (dashTmp < dash_l1)
                        {
                            drawPt = true;
                            dashTmp++;
                        }
                        else
                        {
                            drawPt = false;
                            dashTmp++;
                        }
                        if (dashTmp >= dash_l1 + dash_l2)
                            dashTmp = 0;


                        if (drawPt)
                        {
                            rgbValues[BitmapPos] = b;
                            rgbValues[BitmapPos + 1] = g;
                            rgbValues[BitmapPos + 2] = r;
                        }
                    }
					if (x0 == y1)
						break;
					while (err >=0)
					{
						y0 += sincy; 
						err -= ax; 
					}
					x0 += sincx; 
					err += ay;
				}
			}
		}

        /// <summary>
        /// Clips a segment to the plot rectangle and then draws it solid, or dashed when dash_l1 is
        /// non-zero. It expects p1X ≤ p2X, as the trace loops supply. A segment lying wholly left
        /// or right of the plot, or wholly above or below it, is dropped.
        /// </summary>
        private void ClipAndDrawLine(int p1X, int p1Y, int p2X, int p2Y, Color col, int stride, int dash_l1, int dash_l2)
        {//Trace viene tracciata all'interno del bordo nero del grafico non sopra i marker
            bool drawLine = false;

            // Both ends are inside horizontally, so no vertical cut is needed.
            if (p1X >= bound_left && p2X <= bound_right)
            {
                drawLine = true;
            }
            else if (p1X < bound_left && p2X > bound_left && p2X <= bound_right)
            {  //Taglio verticale
                // The left end is moved onto bound_left along the line. For example, (0,100) to
                // (20,200) with bound_left 10 gives slope 5 and intercept 100, so the new start is
                // (10,150).
                double slope = ((double)(p2Y - p1Y)) / ((double)(p2X - p1X));
                double crossA = p2Y - slope * p2X;
                p1Y = (int)(slope * bound_left + crossA); p1X = bound_left;
                drawLine = true;
            }
            else if (p1X <= bound_right && p2X > bound_right && p1X >= bound_left)
            { //Taglio verticale
                double slope = ((double)(p2Y - p1Y)) / ((double)(p2X - p1X));
                double crossA = p2Y - slope * p2X;
                p2Y = (int)(slope * bound_right + crossA); p2X = bound_right;
                drawLine = true;
            }
            else if (p1X < bound_left && p2X > bound_right)
            { //Due tagli verticali
                double slope = ((double)(p2Y - p1Y)) / ((double)(p2X - p1X));
                double crossA = p2Y - slope * p2X;
                p1Y = (int)(slope * bound_left + crossA); p1X = bound_left;
                p2Y = (int)(slope * bound_right + crossA); p2X = bound_right;
                drawLine = true;
            }


            // Horizontal cuts at the top edge: the end above b_top is moved along the line to y =
            // b_top. For example, (100,50) to (110,0) with b_top 10 gives slope -5 and intercept
            // 550, so the end becomes (108,10).
            if (p1Y <= b_top || p2Y >= b_bottom || p2Y <= b_top)
            {
                if (p1Y >= b_top && p2Y < b_top) //Taglio orizzontale
                {
                    // A vertical segment keeps its x and only has its y clamped, which also avoids
                    // dividing by a zero slope.
                    if (p1X != p2X)
                    {
                        double slope = ((double)(p2Y - p1Y)) / ((double)(p2X - p1X));
                        double crossA = p2Y - slope * p2X;
                        p2X = (int)(1 / slope * (b_top - crossA));
                    }
                    p2Y = b_top;
                }
                else if (p1Y < b_top && p2Y >= b_top) //Taglio orizzontale
                {

                    if (p1X != p2X)
                    {
                        double slope = ((double)(p2Y - p1Y)) / ((double)(p2X - p1X));
                        double crossA = p2Y - slope * p2X;
                        p1X = (int)(1 / slope * (b_top - crossA));
                    }
                    p1Y = b_top;
                }
                else if (p1Y < b_top && p2Y < b_top)
                { //Punti out
                    drawLine = false;
                }
            }
            // The same cut applied at the bottom edge b_bottom.
            if (p1Y <= b_bottom && p2Y > b_bottom)
            {
                if (p1X != p2X)
                {
                    double slope = ((double)(p2Y - p1Y)) / ((double)(p2X - p1X));
                    double crossA = p2Y - slope * p2X;
                    p2X = (int)(1 / slope * (b_bottom - crossA));
                }
                p2Y = b_bottom;
            }
            else if (p1Y > b_bottom && p2Y <= b_bottom)
            {
                if (p1X != p2X)
                {
                    double slope = ((double)(p2Y - p1Y)) / ((double)(p2X - p1X));
                    double crossA = p2Y - slope * p2X;
                    p1X = (int)(1 / slope * (b_bottom - crossA));
                }
                p1Y = b_bottom;
            }
            else if (p1Y > b_bottom && p2Y > b_bottom)
            {//Punti out
                drawLine = false;
            }
            if (drawLine)
            {
                if (dash_l1 == 0)
                    DrawLine(p1X, p1Y, p2X, p2Y, col.R, col.B, col.G, stride);
                else
                    DrawLineDashed(p1X, p1Y, p2X, p2Y, col.R, col.B, col.G, stride, dash_l1, dash_l2);

            }

        }


        /// <summary>
        /// Sets the unit caption and numeric format for the current DataFormat. If no case matches,
        /// both strings keep their incoming values. The dB-type formats use positive;negative;zero
        /// sections, so -12.5 prints as "-12.5" and zero as "+0".
        /// </summary>
        private void UnitaMisura(ref String MeasUnitsStr, ref String LabelFormat)
        {
            if (DataFormat == TracePwrUnits.dBm)
            {
                MeasUnitsStr = "dBm";
                LabelFormat = "+##0.##;-##0.##;+##0.##;";
            }
            if (DataFormat == TracePwrUnits.dB)
            {
                MeasUnitsStr = "dB";
                LabelFormat = "+##0.##;-##0.##;+##0.##;";
            }
            if (DataFormat == TracePwrUnits.mWatt)
            {
                MeasUnitsStr = "mW";
                LabelFormat = "##0.###";
            }
            if (DataFormat == TracePwrUnits.Watt)
            {
                MeasUnitsStr = "W";
                LabelFormat = "##0.###";
            }
            if (DataFormat == TracePwrUnits.dBµV)
            {
                MeasUnitsStr = "dBµV";
                LabelFormat = "+##0.##;-##0.##;+##0.##;";
            }
            if (DataFormat == TracePwrUnits.dBµV_m)
            {
                MeasUnitsStr = "dBµV/m";
                LabelFormat = "+##0.##;-##0.##;+##0.##;";
            }
            if (DataFormat == TracePwrUnits.CPdBm)
            {
                MeasUnitsStr = "CP dBm";
                LabelFormat = "+##0.##;-##0.##;+##0.##;";
            }
        }
        /// <summary>
        /// Writes the unit caption and one value label per grid line into the graphics it is given.
        /// InitGrid passes the background bitmap, so the labels become part of the cached pixels.
        /// Labels go from the bottom upward, and any label that would overlap the one below it is
        /// skipped.
        /// </summary>
        private void DrawLabels(Graphics g)
		{
			

			float DrawLabelLastYCord = 0;//Variabile di controllo per non sovrapporre le label sulle y
            // Starts the overlap tracker at the plot bottom, matching b_bottom when the client
            // height equals the control height.
            DrawLabelLastYCord = this.ClientRectangle.Height - r_y - borderBottom; //ok for y coord 
			// Uses the same integer row height as the grid, so each label lines up with its line.
			// For example, (512 - 2 - 10 - 10) / 10 = 49.
			int y_delta = (this.Height -r_y - borderBottom - borderTop)/divY;

			// Draw the X axis and Y axis labels.
            double YReflv = RefLevel - RefPosition * PointPerDiv;
            double YTopLv = YReflv + divY * PointPerDiv;
			
            
            Brush brushText = new SolidBrush(DataDrawColor);
			String LabelUnitStr="";
			String measUnitsString="";
            String LabelCounterFormat = ""; //+dbm;-dbm format;watt Format
			UnitaMisura(ref LabelUnitStr, ref LabelCounterFormat);
            g.DrawString(LabelUnitStr, fontAxis, brushText, (float)3, (float)1);

			
			for (int i=0;i<=divY;i++)
			{
                int yVal = b_bottom - i * y_delta; //ok for y coord 
                double xVal = YReflv + (YTopLv - YReflv) * i / divY;
				
				measUnitsString = "";
				measUnitsString=xVal.ToString(LabelCounterFormat);
				SizeF LabelSize;
				LabelSize = g.MeasureString(measUnitsString , fontAxis);
				if(DrawLabelLastYCord > (yVal - LabelSize.Height/2))
				{
                    // The label on the reference row uses the reference line colour. Counted from
                    // the bottom, this is the same row that InitGrid colours from the top as divY
                    // - RefPosition.
                    if (i == RefPosition)
					{
						g.DrawString(measUnitsString , fontAxis, 
							new SolidBrush(refLineColor), (float)bound_left - LabelSize.Width - LabelBorder,  (int)yVal- LabelSize.Height/2);  //ok for y coord
					}
					else
					{
						g.DrawString(measUnitsString , fontAxis, 
							brushText, (float)bound_left- LabelSize.Width - LabelBorder,  (int)yVal- LabelSize.Height/2); //ok for y coord
						
					}
					DrawLabelLastYCord = yVal - LabelSize.Height;
				}
			}
		}
		/// <summary>
		/// Writes the marker's number just above its triangle. It uses the same visibility test and
		/// the same equal-range fallback as DrawMk, so the number appears exactly when the triangle
		/// does.
		/// </summary>
		private void DrawMkLabel(Graphics g, int MkIdx, string Lbl)
		{
			double YReflv = RefLevel - RefPosition * PointPerDiv;
			double YTopLv = YReflv + divY*PointPerDiv;
			int mkpos = markers[MkIdx].FreqVectorIdx.UiVal;
            if (Xdata != null && Ydata != null && mkpos < Xdata.Length && mkpos >= 0 && Xdata[mkpos] >= xRangeStart && Xdata[mkpos] <= xRangeEnd && Ydata[mkpos] >= YReflv && Ydata[mkpos] <= YTopLv && Xdata != null && Ydata != null)
			{
					
					
                Point p;
                p = new Point();
				if(xRangeStart!=xRangeEnd)
				{
					p = CalculatePoint(Xdata[mkpos],Ydata[mkpos]);
				}
				else
				{
					double larghezzaGrafico = this.Width - borderRight - borderLeft;
					double passoPunti = larghezzaGrafico/((double)Ydata.Length-1);
					p.X = Convert.ToInt32( borderLeft + passoPunti * mkpos)   ;
					p.Y = Convert.ToInt32( b_bottom -  ((Ydata[mkpos] - YReflv)/(YTopLv-YReflv))*(b_bottom-borderTop) )  ;
				}
					
                    int p4Y = p.Y - Convert.ToInt32(5);
                
				g.DrawString(Lbl, fontAxis, 
					new SolidBrush(MKDrawColor), 
					(float)p.X - MkSize , 
					(float)p4Y - (float)fontAxis.Height - 3);
		    }
		}
		/// <summary>
		/// Draws a marker's number for every enabled or selected marker. Unless NoGraph is set, it
		/// then stacks marker readouts according to MarkerLayout and the non-empty delta strings in
		/// the bottom-left corner. It runs after DrawData, so the text sits on top of the trace.
		/// </summary>
		private void DrawMkLabels(Graphics g)
		{
			
			if(NoGraph==false)
			{
				for (int i=0;i<8;i++)
				{
					if (markers[i].Enabled ||markers[i].Selected)
					{
						DrawMkLabel(g,i,""+(i+1));
					}
				}
				if(MkOnScreen)
				{
					int yTopPos = b_top;
					int yBottomPos = b_top;
					switch (MarkerLayout)
					{
						case MarkerLayouts.OneColumnTopLeft:
							yTopPos = b_top;
							for (int i=0;i<8;i++)
							{
								if (markers[i].Enabled ||markers[i].Selected)
								{
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)borderLeft,
										(float)yTopPos);
									yTopPos+=fontAxis.Height;
								}
							}
							break;
						case MarkerLayouts.OneColumnBottomLeft:
							// Bottom layouts walk the markers in reverse and move upward, so
							// lower-numbered markers end up nearer the top.
							yTopPos = b_bottom- fontAxis.Height;
							for (int i=7;i>=0;i--)
							{
								if (markers[i].Enabled ||markers[i].Selected)
								{
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)borderLeft,
										(float)yTopPos);
									yTopPos-=fontAxis.Height;
								}
							}
							break;
						case MarkerLayouts.OneColumnTopRight:
							yBottomPos = b_top;
							for (int i=0;i<8;i++)
							{
								if (markers[i].Enabled ||markers[i].Selected)
								{
									// Right-hand columns are right-aligned against bound_right
									// using each string's measured width.
									SizeF infoSize = g.MeasureString(markers[i].DisplayString,fontMarker);
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)bound_right- infoSize.Width,
										(float)yBottomPos);
									yBottomPos+=fontAxis.Height;
								}
							}
							break;
						case MarkerLayouts.OneColumnBottomRight:
							yBottomPos = b_bottom-fontAxis.Height;
							for (int i=7;i>=0;i--)
							{
								if (markers[i].Enabled ||markers[i].Selected)
								{
									SizeF infoSize = g.MeasureString(markers[i].DisplayString,fontMarker);
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)bound_right- infoSize.Width,
										(float)yBottomPos);
									yBottomPos-=fontAxis.Height;
								}
							}
							break;

						// Markers 1–2 go in the left column and 3–4 in the right. Markers 5–8 are
						// not listed in this layout.
						case MarkerLayouts.TwoColumnsTop:
                            //Mark 1-2
							yTopPos = b_top;
							for(int i=0;i<2;i++)
							{
								if (markers[i].Enabled ||markers[i].Selected)
								{
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)borderLeft,
										(float)yTopPos);
									yTopPos+=fontAxis.Height;
								}
							}
                            //Gestione CP Mkr 3-4
							yBottomPos = b_top;
							for(int i=2;i<4;i++)
							{
								if (markers[i].Enabled ||markers[i].Selected)
								{
									SizeF infoSize = g.MeasureString(markers[i].DisplayString,fontMarker);
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)bound_right- infoSize.Width,
										(float)yBottomPos);
									yBottomPos+=fontAxis.Height;
								}
							}
							break;
						case MarkerLayouts.TwoColumnsBottom:
							yTopPos = b_bottom-fontAxis.Height;
							
							yBottomPos = b_bottom-fontAxis.Height;
                            //Mark 1-2
							for(int i=1;i>=0;i--)
							{
								if (markers[i].Enabled ||markers[i].Selected)
								{
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)borderLeft,
										(float)yTopPos);
									yTopPos-=fontAxis.Height;
								}
							}
                            //Gestione CP Mkr 3-4
							for(int i=3;i>=2;i--)
							{
								
								if (markers[i].Enabled ||markers[i].Selected)
								{
									SizeF infoSize = g.MeasureString(markers[i].DisplayString,fontMarker);
									g.DrawString(markers[i].DisplayString, fontMarker, 
										new SolidBrush(MKDrawColor), 
										(float)bound_right- infoSize.Width,
										(float)yBottomPos);
									yBottomPos-=fontAxis.Height;
								}
								
							}
							break;
					}
				}
                // Delta strings are stacked upward from the plot bottom, starting with index 6, so
                // index 0 ends up highest among the non-empty entries.
                int yPos = b_bottom - fontAxis.Height; //ok for y coord 
                if (EnableDeltaMarkerStr)
				{
					for (int i=6;i>=0;i--)
					{
						if (DeltaMkStringList[i] !="")
						{
							g.DrawString(DeltaMkStringList[i], 
								fontAxis, 
								new SolidBrush(noteColor), 
								(float)borderLeft,
								(float)yPos);
							yPos -= fontAxis.Height;
						}
					}
				}
			}
		}
		/// <summary>
		/// Prints channel-power values above the plot, each centred between its two boundary
		/// positions in CoordXPowerVal. The central channel, at index Length / 2, is always shown
		/// in bold, with max hold above and min hold below when enabled. Other channels appear only
		/// when both ViewMultiCP and ViewMultiCPLbl are set. For example, with 5 values the central
		/// channel is index 2, between boundaries 2 and 3.
		/// </summary>
		private void  DrawCPlist(Graphics g)
		{
            if (PowerValues != null)
            {
                int halfNCP = PowerValues.Length / 2;
                int indicePwr = 0;
                for (int i = 0; i < PowerValues.Length; i++)
                {
                    if ((ViewMultiCP == false && i == halfNCP) || ViewMultiCP == true)
                    {
                        string str = PowerValues[indicePwr].ToString("0.00");
                        // The midpoint is computed before the -1 check. It is used only when both
                        // boundaries are real.
                        double xPow = (CoordXPowerVal[i] + CoordXPowerVal[i + 1]) / 2;
                        if (CoordXPowerVal[i] != -1 && CoordXPowerVal[i + 1] != -1)
                        {
                            if (i == halfNCP)
                            {
                                SizeF labelPwrR_Size = g.MeasureString(str, CursorStringBoldFont);
                                Brush PwrVal_CP = new SolidBrush(System.Drawing.Color.FromArgb(255, DataDrawColor.R, DataDrawColor.G, DataDrawColor.B));
                                g.DrawString(str, CursorStringBoldFont, PwrVal_CP, (int)xPow - labelPwrR_Size.Width / 2, borderTop - labelPwrR_Size.Height - 10);

                                //Stampa max
                                if (EnCPMaxHold && PowerValuesMaxHold != null)
                                {
                                    str = PowerValuesMaxHold[indicePwr].ToString("0.00");
                                    labelPwrR_Size = g.MeasureString(str, CursorStringBoldFontM);
                                    PwrVal_CP = new SolidBrush(System.Drawing.Color.FromArgb(255, ColorMaxHold.R, ColorMaxHold.G, ColorMaxHold.B));
                                    g.DrawString(str, CursorStringBoldFontM, PwrVal_CP, (int)xPow - labelPwrR_Size.Width / 2, borderTop - labelPwrR_Size.Height - 22);
                                }
                                //Stampa min
                                if (EnCPMinHold && PowerValuesMinHold != null)
                                {
                                    str = PowerValuesMinHold[indicePwr].ToString("0.00");
                                    labelPwrR_Size = g.MeasureString(str, CursorStringBoldFontM);
                                    PwrVal_CP = new SolidBrush(System.Drawing.Color.FromArgb(255, ColorMinHold.R, ColorMinHold.G, ColorMinHold.B));
                                    g.DrawString(str, CursorStringBoldFontM, PwrVal_CP, (int)xPow - labelPwrR_Size.Width / 2, borderTop - labelPwrR_Size.Height - 2);
                                }
                            }
                            else
                            {
                                if (ViewMultiCP && ViewMultiCPLbl)
                                {

                                    SizeF labelPwrR_Size = g.MeasureString(str, CursorStringFont);
                                    Brush PwrVal_CP = new SolidBrush(System.Drawing.Color.FromArgb(255, DataDrawColor.R, DataDrawColor.G, DataDrawColor.B));
                                    g.DrawString(str, CursorStringFont, PwrVal_CP, (int)xPow - labelPwrR_Size.Width / 2, borderTop - labelPwrR_Size.Height - 12);
                                    // The unit tag is written once, to the right of the last
                                    // channel's right boundary.
                                    if (i == PowerValues.Length - 1)
                                        g.DrawString("CP dBm", CursorStringFontM, PwrVal_CP, (int)CoordXPowerVal[i + 1] - 8, borderTop - labelPwrR_Size.Height - 12);

                                    //Stampa max
                                    if (EnCPMaxHold && PowerValuesMaxHold != null)
                                    {
                                        str = PowerValuesMaxHold[indicePwr].ToString("0.00");
                                        labelPwrR_Size = g.MeasureString(str, CursorStringFontM);
                                        PwrVal_CP = new SolidBrush(System.Drawing.Color.FromArgb(255, ColorMaxHold.R, ColorMaxHold.G, ColorMaxHold.B));
                                        g.DrawString(str, CursorStringFontM, PwrVal_CP, (int)xPow - labelPwrR_Size.Width / 2, borderTop - labelPwrR_Size.Height - 22);
                                        if (i == PowerValues.Length - 1)
                                            g.DrawString("CP dBm", CursorStringFontM, PwrVal_CP, (int)CoordXPowerVal[i + 1] - 8, borderTop - labelPwrR_Size.Height - 22);
                                    }
                                    //Stampa min
                                    if (EnCPMinHold && PowerValuesMinHold != null)
                                    {
                                        str = PowerValuesMinHold[indicePwr].ToString("0.00");
                                        labelPwrR_Size = g.MeasureString(str, CursorStringFontM);
                                        PwrVal_CP = new SolidBrush(System.Drawing.Color.FromArgb(255, ColorMinHold.R, ColorMinHold.G, ColorMinHold.B));
                                        g.DrawString(str, CursorStringFontM, PwrVal_CP, (int)xPow - labelPwrR_Size.Width / 2, borderTop - labelPwrR_Size.Height - 2);
                                        if (i == PowerValues.Length - 1)
                                            g.DrawString("CP dBm", CursorStringFontM, PwrVal_CP, (int)CoordXPowerVal[i + 1] - 8, borderTop - labelPwrR_Size.Height - 2);
                                    }

                                }
                            }
                        }
                    }
                    // The index advances on every iteration, so it always equals i.
                    indicePwr++;

                }
            }
		}

        /// <summary>
        /// Rebuilds the cached background when SetGrid is raised. The steps are: allocate bitmaps
        /// sized to the control, fill the bytes with bkgColor, write horizontal and vertical grid
        /// lines directly into the byte array, copy the bytes back, draw the value labels onto the
        /// bitmap, and read the result back into rgbGridValues. Pixel offsets assume 4 bytes per
        /// pixel, as in the 32-bit bitmaps created here.
        /// </summary>
        private void InitGrid(PaintEventArgs e)
        {
            if (SetGrid)
            {
                double YReflv = RefLevel - RefPosition * PointPerDiv;

                Brush gridBrush = new SolidBrush(gridColor);

                Bitmap b = new Bitmap(this.Width, this.Height);
                // Remainders of the plot size modulo the division counts. For example, a height of
                // 512 with borders of 10 gives 492 % 10 = 2, so b_bottom becomes 500.
                r_x = ((this.Width - borderLeft - borderRight) % divX);
                r_y = ((this.Height - borderTop - BorderBottom) % divY);
                bound_left = borderLeft;
                bound_right = this.Width - borderRight;
                b_top = borderTop;
                b_bottom = this.Height - BorderBottom - r_y;
                b_grid = new Bitmap(b, this.Width, this.Height);
                b_data = new Bitmap(this.Width, this.Height);
                bmpGridData = b_grid.LockBits(new Rectangle(0, 0, this.Width, this.Height), ImageLockMode.ReadWrite, b_grid.PixelFormat);
                IntPtr ptr = bmpGridData.Scan0;

                // Declare an array to hold the bytes of the bitmap.
                bytes_grid = bmpGridData.Stride * b_grid.Height;
                rgbGridValues = new byte[bytes_grid];
                // The working buffer is sized with the background, so a resize replaces both
                // together.
                rgbValues = new byte[bytes_grid]; //per disegno dati     

                // Copy the RGB values into the array.
                Marshal.Copy(ptr, rgbGridValues, 0, bytes_grid);
                // Overwrites every pixel, so the grid always starts as a solid fill of bkgColor
                // whatever was copied in.
                for (int i = 0; i < rgbGridValues.Length; i += 4)
                {
                    rgbGridValues[i] = bkgColor.B; //B
                    rgbGridValues[i + 1] = bkgColor.G; //G
                    rgbGridValues[i + 2] = bkgColor.R; //R
                    rgbGridValues[i + 3] = bkgColor.A; //Alpha
                }

                if (NoGraph == false)
                {

                    //Fa il disegno del grafico a griglia da fare quando serve

                    double xstep = (xRangeEnd - xRangeStart) / divX;
                    int y_delta = System.Convert.ToInt32((double)(this.Height - borderTop - BorderBottom - r_y) / (double)divY);

                    for (int i = 0; i < divY; i++)
                    {

                        // Rows are counted from the top here. With divY 10 and RefPosition 10, row
                        // 0, the top line, takes the reference colour.
                        if (i == (divY - RefPosition))
                        {
                            for (int k = 4 * borderLeft; k < 4 * bound_right; k = k + 4)
                            {
                                // Row offset is borderTop plus i row heights, times the stride.
                                // The column runs 4 bytes per pixel from borderLeft up to
                                // bound_right.
                                rgbGridValues[borderTop * bmpGridData.Stride + i * y_delta * bmpGridData.Stride + k] = refLineColor.B; //B
                                rgbGridValues[borderTop * bmpGridData.Stride + i * y_delta * bmpGridData.Stride + k + 1] = refLineColor.G; //G
                                rgbGridValues[borderTop * bmpGridData.Stride + i * y_delta * bmpGridData.Stride + k + 2] = refLineColor.R; //R
                            }

                        }
                        else
                        {
                            for (int k = 4 * borderLeft; k < 4 * bound_right; k = k + 4) //*4 rgba
                            {
                                rgbGridValues[borderTop * bmpGridData.Stride + i * y_delta * bmpGridData.Stride + k] = gridColor.B; //B
                                rgbGridValues[borderTop * bmpGridData.Stride + i * y_delta * bmpGridData.Stride + k + 1] = gridColor.G; //G
                                rgbGridValues[borderTop * bmpGridData.Stride + i * y_delta * bmpGridData.Stride + k + 2] = gridColor.R; //R
                            }

                        }
                    }
                    //Marco Destro
                    for (int i = b_top; i <= b_bottom; i++)
                    {
                        rgbGridValues[4 * bound_right + i * bmpGridData.Stride] = gridColor.B; //B
                        rgbGridValues[4 * bound_right + i * bmpGridData.Stride + 1] = gridColor.G; //G
                        rgbGridValues[4 * bound_right + i * bmpGridData.Stride + 2] = gridColor.R; //R
                    }

                    // With a real x range, vertical lines are placed through CalculatePoint at
                    // each x division. When start equals stop, CalculatePoint would return
                    // Point.Empty, so the lines are spaced by pixel steps instead.
                    if (xRangeEnd != xRangeStart)
                    {
                        for (int i = 0; i < divX; i++)
                        {
                            //Blocchi verticali
                            int x_coord = CalculatePoint(xRangeStart + xstep * i, YReflv).X;
                            for (int k = borderTop; k <= b_bottom; k++)
                            {
                                rgbGridValues[4 * x_coord + k * bmpGridData.Stride] = gridColor.B; //B
                                rgbGridValues[4 * x_coord + k * bmpGridData.Stride + 1] = gridColor.G; //G
                                rgbGridValues[4 * x_coord + k * bmpGridData.Stride + 2] = gridColor.R; //R
                            }
                        }
                    }
                    else if (xRangeEnd == xRangeStart)
                    {
                        double step = (bound_right - bound_left) / (double)divX;
                        for (int i = 0; i < divX; i++)
                        {
                            int x_coord = bound_left + Convert.ToInt32(step*i);
                            for (int k = borderTop; k <= b_bottom; k++)
                            {
                                rgbGridValues[4 * x_coord + k * bmpGridData.Stride] = gridColor.B; //B
                                rgbGridValues[4 * x_coord + k * bmpGridData.Stride + 1] = gridColor.G; //G
                                rgbGridValues[4 * x_coord + k * bmpGridData.Stride + 2] = gridColor.R; //R
                            }
                        }
                    }
                    // The bottom line takes the reference colour only when RefPosition is 0,
                    // continuing the counting from the row loop above.
                    for (int i = 4 * borderLeft; i <= (4 * bound_right); i = i + 4)
                    {
                        if (RefPosition == 0)
                        {
                            rgbGridValues[b_bottom * bmpGridData.Stride + i] = refLineColor.B; //B
                            rgbGridValues[b_bottom * bmpGridData.Stride + i + 1] = refLineColor.G; //G
                            rgbGridValues[b_bottom * bmpGridData.Stride + i + 2] = refLineColor.R; //R
                        }
                        else
                        {
                            rgbGridValues[b_bottom * bmpGridData.Stride + i] = gridColor.B; //B
                            rgbGridValues[b_bottom * bmpGridData.Stride + i + 1] = gridColor.G; //G
                            rgbGridValues[b_bottom * bmpGridData.Stride + i + 2] = gridColor.R; //R
                        }
                    }

                    // Copy the RGB values back to the bitmap
                    Marshal.Copy(rgbGridValues, 0, ptr, bytes_grid);
                    b_grid.UnlockBits(bmpGridData);
                    // The grid reaches the screen at once, before the labels are added. DrawData
                    // later overwrites the same area with the labelled buffer.
                    e.Graphics.DrawImage(b_grid, 0, 0);

                    Graphics g1 = Graphics.FromImage(b_grid);
                    // Labels are drawn onto the bitmap rather than the byte array. They are then
                    // captured into rgbGridValues through the copy b_data1, so every later paint
                    // restores them with the background.
                    DrawLabels(g1);
                    b_data1 = new Bitmap(b_grid);
                    bmpData1 = b_data1.LockBits(new Rectangle(0, 0, this.Width, this.Height), ImageLockMode.ReadWrite, b_data1.PixelFormat);
                    IntPtr ptr1 = bmpData1.Scan0;
                    Marshal.Copy(ptr1, rgbGridValues, 0, bytes_grid);
                    b_data1.UnlockBits(bmpData1);


                }
                else
                { // Grafico Stringa testo
                    // In NoGraph mode only the plain background is cached. Labels are skipped,
                    // since the battery page replaces the plot.
                    Marshal.Copy(rgbGridValues, 0, ptr, bytes_grid);
                    b_grid.UnlockBits(bmpGridData);
                    e.Graphics.DrawImage(b_grid, 0, 0);
                    Graphics g1 = Graphics.FromImage(b_grid);
                    b_data1 = new Bitmap(b_grid);
                    bmpData1 = b_data1.LockBits(new Rectangle(0, 0, this.Width, this.Height), ImageLockMode.ReadWrite, b_data1.PixelFormat);
                    IntPtr ptr1 = bmpData1.Scan0;
                    Marshal.Copy(ptr1, rgbGridValues, 0, bytes_grid);
                    b_data1.UnlockBits(bmpData1);
                }

                e.Graphics.Flush(System.Drawing.Drawing2D.FlushIntention.Flush);
                // Cleared last, so a failure part-way through rebuilds the grid again on the next
                // paint.
                SetGrid = false;
            }
        }
        /// <summary>
        /// Turns the raw battery record into 28 display strings parallel to info2. Two-byte words
        /// are read high byte first; for example, bytes 0x01 and 0x2C give 300. Time fields join a
        /// four-byte and a two-byte big-endian value with a colon. Analogue readings are four-byte
        /// floats taken at 64 plus the field offset plus 2.
        /// </summary>
        public string [] DecodeBatteryInfo(byte[] InfoBatteria)
        {
            string[] info_bat = new string[28];
            //FW VER
            info_bat[0] = InfoBatteria[2].ToString() + "." + InfoBatteria[3].ToString();
            //LEV BATT
            info_bat[1] = InfoBatteria[8].ToString();
            //STATE
            string StrStatus = "";

            // Each set bit in byte 6 appends its word. For example, 0x0C gives "0C AC present BAT
            // present".
            if ((InfoBatteria[6] & 0x01) != 0)
                StrStatus += " Charging";
            if ((InfoBatteria[6] & 0x02) != 0)
                StrStatus += " Discharging";
            if ((InfoBatteria[6] & 0x04) != 0)
                StrStatus += " AC present";
            if ((InfoBatteria[6] & 0x08) != 0)
                StrStatus += " BAT present";
            if ((InfoBatteria[6] & 0x10) != 0)
                StrStatus += " Below Remaining Capacity Limit";
            if ((InfoBatteria[6] & 0x20) != 0)
                StrStatus += " Shutdown Requested";
            if ((InfoBatteria[6] & 0x40) != 0)
                StrStatus += " Shutdown Imminent";
           
            
            info_bat[2] = InfoBatteria[6].ToString("X2") + StrStatus;
            //STATE VNA
            info_bat[3] = InfoBatteria[4].ToString("X2");
            //State Charge
            info_bat[4] = InfoBatteria[7].ToString("X2");
            //MB State
            info_bat[5] = InfoBatteria[37].ToString("X2");
            //Charge Time Cnt (sec)
            ushort word4 = (ushort)((InfoBatteria[9] << 8) | InfoBatteria[10]);
            info_bat[6] = word4.ToString();
            //Discharge Time Cnt (sec)
            word4 = (ushort)((InfoBatteria[38] << 8) | InfoBatteria[39]);
            info_bat[7] = word4.ToString();
            //Time SW off
            word4 = (ushort)((InfoBatteria[11] << 8) | InfoBatteria[12]);
            info_bat[8] = word4.ToString();
            //working timer TR
            uint longWord1 = 0;
            longWord1 |= (uint)InfoBatteria[13] << 24;
            longWord1 |= (uint)InfoBatteria[14] << 16;
            longWord1 |= (uint)InfoBatteria[15] << 8;
            longWord1 |= (uint)InfoBatteria[16];
            word4 = (ushort)((InfoBatteria[17] << 8) | InfoBatteria[18]);
            info_bat[9] = longWord1.ToString() + ":" + word4.ToString();
            //tempo carica
            longWord1 = 0;
            longWord1 |= (uint)InfoBatteria[21] << 24;
            longWord1 |= (uint)InfoBatteria[22] << 16;
            longWord1 |= (uint)InfoBatteria[23] << 8;
            longWord1 |= (uint)InfoBatteria[24];
            word4 = (ushort)((InfoBatteria[25] << 8) | InfoBatteria[26]);
            info_bat[10] = longWord1.ToString() + ":" + word4.ToString();
            //tempo scarica
            longWord1 = 0;
            longWord1 |= (uint)InfoBatteria[27] << 24;
            longWord1 |= (uint)InfoBatteria[28] << 16;
            longWord1 |= (uint)InfoBatteria[29] << 8;
            longWord1 |= (uint)InfoBatteria[30];
            word4 = (ushort)((InfoBatteria[31] << 8) | InfoBatteria[32]);
            info_bat[11] = longWord1.ToString() + ":" + word4.ToString();
            //cicli di carica
            word4 = (ushort)((InfoBatteria[33] << 8) | InfoBatteria[34]);
            info_bat[12] = word4.ToString();
            //cicli n
            word4 = (ushort)((InfoBatteria[35] << 8) | InfoBatteria[36]);
            info_bat[13] = word4.ToString();
            //FLAG
            ushort word5 = (ushort)((InfoBatteria[40] << 8) | InfoBatteria[41]);
            ushort word6 = (ushort)((InfoBatteria[42] << 8) | InfoBatteria[43]);
            ushort word7 = (ushort)((InfoBatteria[44] << 8) | InfoBatteria[45]);
            ushort word8 = (ushort)((InfoBatteria[46] << 8) | InfoBatteria[47]);
            info_bat[14] = word5.ToString("X4") + " - " + word6.ToString("X4") + " - " + word7.ToString("X4") + " - " + word8.ToString("X4");
            //V_INPUT
            int offset = 64;
            float f;
            // The four bytes go to BitConverter.ToSingle, which reads them in the platform's byte
            // order. The value is then divided by 1000 and shown with three decimals.
            f = ToFloat(new byte[] { InfoBatteria[offset + 0 + 2], InfoBatteria[offset + 0 + 3], InfoBatteria[offset + 0 + 4], InfoBatteria[offset + 0 + 5] });
            f /= 1000;
            info_bat[15] = f.ToString("F3");
            //V_BATA
            f = ToFloat(new byte[] { InfoBatteria[offset + 0xc + 2], InfoBatteria[offset + 0xc + 3], InfoBatteria[offset + 0xc + 4], InfoBatteria[offset + 0xc + 5] });
            f /= 1000;
            info_bat[16] = f.ToString("F3");
            //V_BATB
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x14 + 2], InfoBatteria[offset + 0x14 + 3], InfoBatteria[offset + 0x14 + 4], InfoBatteria[offset + 0x14 + 5] });
            f /= 1000;
            info_bat[17] = f.ToString("F3");
            //I_BATA
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x10 + 2], InfoBatteria[offset + 0x10 + 3], InfoBatteria[offset + 0x10 + 4], InfoBatteria[offset + 0x10 + 5] });
            f /= 1000;
            info_bat[18] = f.ToString("F3");
            //I_BATB
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x18 + 2], InfoBatteria[offset + 0x18 + 3], InfoBatteria[offset + 0x18 + 4], InfoBatteria[offset + 0x18 + 5] });
            f /= 1000;
            info_bat[19] = f.ToString("F3");
            //USB_IN
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x8 + 2], InfoBatteria[offset + 0x8 + 3], InfoBatteria[offset + 0x8 + 4], InfoBatteria[offset + 0x8 + 5] });
            f /= 1000;
            info_bat[20] = f.ToString("F3");
            //USB_VB
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x4 + 2], InfoBatteria[offset + 0x4 + 3], InfoBatteria[offset + 0x4 + 4], InfoBatteria[offset + 0x4 + 5] });
            f /= 1000;
            info_bat[21] = f.ToString("F3");
            //FB1V8
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x1c + 2], InfoBatteria[offset + 0x1c + 3], InfoBatteria[offset + 0x1c + 4], InfoBatteria[offset + 0x1c + 5] });
            f /= 1000;
            info_bat[22] = f.ToString("F3");
            //FB5V
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x20 + 2], InfoBatteria[offset + 0x20 + 3], InfoBatteria[offset + 0x20 + 4], InfoBatteria[offset + 0x20 + 5] });
            f /= 1000;
            info_bat[23] = f.ToString("F3");
            //FB12V
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x24 + 2], InfoBatteria[offset + 0x24 + 3], InfoBatteria[offset + 0x24 + 4], InfoBatteria[offset + 0x24 + 5] });
            f /= 1000;
            info_bat[24] = f.ToString("F3");
            //NTC1
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x28 + 2], InfoBatteria[offset + 0x28 + 3], InfoBatteria[offset + 0x28 + 4], InfoBatteria[offset + 0x28 + 5] });
            info_bat[25] = f.ToString("F3");
            //NTC2
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x2c + 2], InfoBatteria[offset + 0x2c + 3], InfoBatteria[offset + 0x2c + 4], InfoBatteria[offset + 0x2c + 5] });
            info_bat[26] = f.ToString("F3");
            //NTCB
            f = ToFloat(new byte[] { InfoBatteria[offset + 0x30 + 2], InfoBatteria[offset + 0x30 + 3], InfoBatteria[offset + 0x30 + 4], InfoBatteria[offset + 0x30 + 5] });
            // NTCB readings of -20 or below are shown as "NO Battery" instead of a number.
            if (f > -20) //not connect
            {	
                info_bat[27] = f.ToString("F3");
            }else {
				info_bat[27] = "NO Battery";
			}
            return info_bat;
        }
        /// <summary>
        /// Copies the first four bytes and reinterprets them as a single-precision float. Only the
        /// first four entries of the input are used.
        /// </summary>
        static Single ToFloat(byte[] input)
        {
            byte[] bytes = new byte[] { input[0], input[1], input[2], input[3] };
            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// Builds one frame. It resets the working buffer from the cached background, rasterises
        /// trigger, scan wedge, hold traces, main trace, markers and channel lines into it, copies
        /// it into b_data1 and blits it. It then draws text overlays with GDI+. Any
        /// SystemException, such as an index outside a data array, ends the frame silently.
        /// </summary>
        private void DrawData(PaintEventArgs e)
		{
            Graphics g = e.Graphics;
			try
			{
                // Restores the clean background, including the baked labels, so the previous
                // frame's trace does not linger.
                Array.Copy(rgbGridValues, rgbValues, bytes_grid);

                if (NoGraph == false)
                {

					//dis: print elements
					if(ViewTrigger)
					{
						// The trigger line runs from x = 0 to x = TraceLength - 1 in axis units at
						// TrigLevel. A left-pointing triangle marks its left end, and the line is
						// drawn only while the level is inside the plot.
						Point ptrig = CalculatePoint(0, this.TrigLevel);
						Point ptrig1 = CalculatePoint(TraceLength-1, this.TrigLevel);
					

					
						if(ptrig.Y >= b_top && ptrig.Y <= b_bottom)
						{
							for(int i=1;i<=MkSize;i++)
							{
								DrawLine(ptrig.X-i, ptrig.Y+i, ptrig.X-i,
									ptrig.Y-i, Color.Red.R, Color.Red.B, 
									Color.Red.G, bmpData1.Stride);
							}

							DrawLine(ptrig.X,ptrig.Y, ptrig1.X, ptrig1.Y, 
										Color.WhiteSmoke.R, Color.WhiteSmoke.B, Color.WhiteSmoke.G, bmpData1.Stride);
						}
					}
                    //Disegna il trigger

					//dis: print elements
					if(ViewScanFreq)
					{
						double YReflv = RefLevel - RefPosition * PointPerDiv;
						double YTopLv = YReflv + divY*PointPerDiv;

					    // The wedge is drawn at the top of the scale at PointView_ToScan, pointing
					    // down toward the trace.
					    Point pScanView = CalculatePoint(PointView_ToScan, YTopLv);

							for(int i=1;i<=MkSize;i++)
							{
								DrawLine(pScanView.X-i, pScanView.Y-i, pScanView.X+i,
									pScanView.Y-i, Color.Red.R, Color.Red.B, Color.Red.G, bmpData1.Stride);
							}
					}

                    int nMin = 0;
                    int nMax = 0;
                    if (Xdata != null)
                    {	
						#region Disegno Minhold
						// Hold traces are drawn before the main trace, so the main trace
						// overwrites them where they coincide.
						if (EnMinHold == true && ViewMinMaxHold == true && YdataMinH != null && Xdata !=null)
						{
					
							nMin = Xdata.Length < YdataMinH.Length ? Xdata.Length : YdataMinH.Length;
							for (int i = 0; i < nMin - 1; i++)
							{
								Point p = CalculatePoint(Xdata[i], YdataMinH[i]);
								Point p1 = CalculatePoint(Xdata[i + 1], YdataMinH[i + 1]);
									
								ClipAndDrawLine(p.X, p.Y, p1.X, p1.Y, ColorMinHold, bmpData1.Stride, 0, 0);
						
							}
						}
						#endregion
		
						#region Disegno Maxhold
						if (EnMaxHold == true && ViewMinMaxHold == true && YdataMaxH != null && Xdata !=null)
						{
							nMax = Xdata.Length < YdataMaxH.Length ? Xdata.Length : YdataMaxH.Length;
							for (int i = 0; i < nMax - 1; i++)
							{									
												
								Point p = CalculatePoint(Xdata[i], YdataMaxH[i]);
								Point p1 = CalculatePoint(Xdata[i + 1], YdataMaxH[i + 1]);
																	
								ClipAndDrawLine(p.X, p.Y, p1.X, p1.Y, ColorMaxHold, bmpData1.Stride, 0, 0);
								
							}
						}
						#endregion

                        // The main trace is drawn as connected segments, each clipped to the plot
                        // rectangle by ClipAndDrawLine.
                        for (int i = 0; i < Xdata.Length - 1; i++)
                        {
                            Point p = CalculatePoint(Xdata[i], Ydata[i]);
                            Point p1 = CalculatePoint(Xdata[i + 1], Ydata[i + 1]);
														
                            ClipAndDrawLine(p.X, p.Y, p1.X, p1.Y, DataDrawColor, bmpData1.Stride, 0, 0);
                        }
                        // Markers are drawn after the trace, so their triangles sit on top of it.
                        for (int mkidx = 0; mkidx < 8; mkidx++)
                        {
                            if (markers[mkidx].Enabled || markers[mkidx].Selected)
                            {
                                DrawMk(mkidx);
                            }

                        }

                        if (EnableCP == true && CoordXPowerVal != null)
						{
							int p_y=0;
							int p_x_prev=0;
							for(int i = 0; i < CoordXPowerVal.Length ; ++i ) 
							{
								// The variable holds an x pixel position. Each boundary becomes a
								// vertical line from just below the top edge to the plot bottom.
								p_y = (int) Math.Round(CoordXPowerVal[i]);
								if(p_y != -1)
								{
									// The two middle boundaries enclose the central channel and
									// are always solid. The others are dashed only in
									// multi-channel view with fewer than MAXCPVisualizzati
									// channels.
									if(i==CoordXPowerVal.Length/2-1 ||  i==CoordXPowerVal.Length/2)
									{
										ClipAndDrawLine(p_y, borderTop + 1 , p_y, b_bottom,CPgridColor, bmpData1.Stride, 0, 0);							
									}
                                    else if (ViewMultiCP && PowerValues.Length < MAXCPVisualizzati)
									{
										ClipAndDrawLine(p_y, borderTop + 1 , p_y, b_bottom,CPgridColor, bmpData1.Stride, 5, 5);
									}
									// A horizontal top edge joins each boundary to the previous
									// drawn one. The check skips the first boundary, which has no
									// predecessor.
									if(p_x_prev>0)
									{
										if(i==CoordXPowerVal.Length/2)
										{												
											ClipAndDrawLine(p_x_prev + 1, borderTop + 1 , p_y - 1, borderTop + 1,CPgridColor, bmpData1.Stride, 0, 0);
										}
                                        else if (ViewMultiCP && PowerValues.Length < MAXCPVisualizzati)
										{
											ClipAndDrawLine(p_x_prev + 1, borderTop + 1 , p_y - 1, borderTop + 1,CPgridColor, bmpData1.Stride,5,5);											
										}
									}
									p_x_prev = p_y;
								}
						    }
						}
                    }

                    // Locked write-only because the whole buffer is replaced by rgbValues.
                    bmpData1 = b_data1.LockBits(this.ClientRectangle, ImageLockMode.WriteOnly, b_data1.PixelFormat);

                    IntPtr ptr = bmpData1.Scan0;
                    Marshal.Copy(rgbValues, 0, ptr, bytes_grid);
                    b_data1.UnlockBits(bmpData1);
                    // Text overlays are drawn after this blit directly on the screen graphics, so
                    // they are not part of the pixel buffer.
                    g.DrawImage(b_data1, 0, 0);

                    g.Flush(System.Drawing.Drawing2D.FlushIntention.Flush);
                    
					if(DisplayStartFreq)
					{
                        SizeF infoSize = g.MeasureString(startFreqString, fontAxis);
                        g.DrawString(startFreqString, fontAxis,
                            new SolidBrush(Color.White),
                            (float)bound_left,
                            (float)(this.Height - borderBottom)); 
					}
					if(DisplayStopFreq)
					{
                        SizeF infoSize = g.MeasureString(stopFreqString, fontAxis);
                        g.DrawString(stopFreqString, fontAxis,
                            new SolidBrush(Color.White),
                            bound_right -  infoSize.Width, 
							(float)(this.Height - borderBottom)); 
					}
					if(pointPerDivString!="")
					{ //DrawPointPerDivandUm
						if(this.EnableBigFont_PointPreDiv)
                        {
                            SizeF infoSize = g.MeasureString(pointPerDivString, this.FontAxisBig);
							g.DrawString(pointPerDivString, this.FontAxisBig, 
								new SolidBrush(Color.White), 
								this.Width/2 - infoSize.Width/2,
								(float)(this.Height - borderBottom)); 
						}
						else
						{

                            SizeF infoSize = g.MeasureString(pointPerDivString, this.fontAxis);
							g.DrawString(pointPerDivString, this.fontAxis, 
								new SolidBrush(Color.White), 
								this.Width/2 - infoSize.Width/2,
								(float)(this.Height - borderBottom)); 
						}
					}

					if(DisplayDateTime==true)
					{
						DrawDateTime(g);
					}
					if(EnableCP==true)
					{
						DrawCPlist(g);
					}
					if(DisplayStationContactList)
					{
                       
                            DisplayContactList(g);
					}
					if(this.CursorStringEnabled)
					{

                        SizeF infoSize = g.MeasureString(CursorString, CursorStringFont);
                        Brush bkgbrush = new SolidBrush(System.Drawing.Color.FromArgb(64, 64, 64));
						// Keeps the cursor string inside the control by moving CursorStringPoint
						// back from the right and bottom edges.
						if(infoSize.Width+ CursorStringPoint.X > this.Width)
							CursorStringPoint.X = this.Width - (int)infoSize.Width;
						if(infoSize.Height+ CursorStringPoint.Y > this.Height)
							CursorStringPoint.Y = this.Height - (int)infoSize.Height;
						g.FillRectangle(bkgbrush, CursorStringPoint.X, CursorStringPoint.Y, ((int)infoSize.Width)+ 4, (int)infoSize.Height);
						g.DrawString(CursorString, CursorStringFont,
							new SolidBrush(CursorStringColor), 
							(float)CursorStringPoint.X, (float)CursorStringPoint.Y); 
					}
					if(DisplayMaxLev)
					{
						alignFormatToRight.Alignment = StringAlignment.Far;
						string mKString="dBm";
						string datForm="";
						// Starts from "dBm" so the caption still has a unit when DataFormat
						// matches no case in UnitaMisura.
						UnitaMisura(ref mKString, ref datForm);
						string Maxlvl = "Max Lev " + this.MaxLevelPloted.ToString("0.0") + mKString;

                        SizeF infoSize = g.MeasureString(Maxlvl, fontAxis);
                        g.DrawString(Maxlvl, this.fontAxis, new SolidBrush(Color.White), 
							(float)(this.bound_left+30), (float)borderTop - infoSize.Height - 17);
					}
					

					if(ViewTaraturaEnabled)
					{
						string str="Self Alignement";

                        SizeF infoSize = g.MeasureString(str, fontAxis);
                        Brush bkgbrush = new SolidBrush(System.Drawing.Color.FromArgb(250, 250, 0, 0));
                        // The box's left edge is at (Width - w/2) / 2. For example, a width of
                        // 1024 and a text width of 100 give 487.
                        g.FillRectangle(bkgbrush, (this.Width - infoSize.Width / 2) / 2, this.Height / 2, (int)infoSize.Width + 4, (int)infoSize.Height);
                        g.DrawString(str, CursorStringFont,
							new SolidBrush(CursorStringColor), 
                             (this.Width - infoSize.Width / 2) / 2, this.Height / 2);
					}
					if(ZoomEnabled && DrawZoomRect)
					{
                        Point p1;
                        Point p2;
                        p1 = StartZoomPoint;
                        p2 = StopZoomPoint;
                        // The two zoom points are ordered so the rectangle's width is never
                        // negative whichever way the drag went.
                        if (p1.X > p2.X)
                        {
                            Point pTemp;
                            pTemp = p1;
                            p1 = p2;
                            p2 = pTemp;
                        }

                        // Half-transparent fill (alpha 127) over the full plot height between the
                        // two x positions.
                        g.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(127, Color.LightBlue)), p1.X, borderTop, p2.X - p1.X, this.Height - borderBottom - borderTop);
					}
				}
				else
				{
                    // NoGraph frame: the plain background, then the battery page and the date and
                    // time.
                    bmpData1 = b_data1.LockBits(this.ClientRectangle, ImageLockMode.WriteOnly, b_data1.PixelFormat);

                    IntPtr ptr = bmpData1.Scan0;
                    Marshal.Copy(rgbValues, 0, ptr, bytes_grid);
                    b_data1.UnlockBits(bmpData1);
                    g.DrawImage(b_data1, 0, 0);

                    g.Flush(System.Drawing.Drawing2D.FlushIntention.Flush);
                    DrawInfoPower(g);
					DrawDateTime(g);
					
				}
			}
			catch(System.SystemException ex)
			{
				string ss = ex.Message;
			}
		}	        
		#endregion

		#region other private functions
		/// <summary>
		/// Draws its caption two font heights below the line where the frequency captions start, at
		/// the left plot edge.
		/// </summary>
		private void DrawExtRefStatus(Graphics g)
		{
			if(ExtRef)
			{
				g.DrawString("Ext Reference", fontAxis, new SolidBrush(noteColor2), (float)bound_left, (float)(this.Height - borderBottom + 2 * fontAxis.Height));
			}
		}
		private void DrawDateTime(Graphics g)
		{
			string dateTime;
			dateTime = "";
			DateTime dt = DateTime.Now;
			// Local date and current time, centred at the bottom of the control.
			dateTime = dt.ToShortDateString()+ " " + System.DateTime.Now.ToLongTimeString();

            SizeF infoSize = g.MeasureString(dateTime, fontAxis);
            g.DrawString(dateTime, fontAxis, new SolidBrush(noteColor), this.Width / 2 - infoSize.Width / 2, (float)this.Height - infoSize.Height - 2);
		}
		#endregion

		#region Control events
        /// <summary>
        /// The order matters. InitGrid must run first so the buffers and plot edges exist, DrawData
        /// replaces the screen contents, and DrawMkLabels draws last so its text sits on top.
        /// </summary>
        private void EVRIVEX_FastPlotterControl_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

			InitGrid(e);

            DrawData(e);
			DrawMkLabels(e.Graphics);
            
		}

        /// <summary>
        /// A new size needs new bitmaps and buffers, so the grid is flagged for rebuild on the next
        /// paint.
        /// </summary>
        private void EVRIVEX_FastPlotterControl_Resize(object sender, System.EventArgs e)
        {
            RedrawGrid();
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Plotter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "EVRIVEX_FastPlotterControl";
			this.Size = new System.Drawing.Size(1024, 512);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EVRIVEX_FastPlotterControl_Paint);
			this.Resize += new System.EventHandler(this.EVRIVEX_FastPlotterControl_Resize);
			this.ResumeLayout(false);

		}
        #endregion
        #region Static functions
        /// <summary>
        /// Lays out the decoded battery strings as a page. Entries 0–13 form a left column with
        /// values 180 pixels right of their captions. Entry 14, the flag words, follows below as
        /// one line. Entries 15–27 form a second column whose values are right-aligned near
        /// bound_right. If InfoBatteria is null, the decode throws and DrawData's catch ends the
        /// frame.
        /// </summary>
        private void DrawInfoPower(Graphics g)
        {
            int i = 0;
            string[] info_bat = new string[28];
            // The page starts 30 pixels above borderBottom, measured from the top of the control.
            float yInfoI = borderBottom - 30;
            info_bat = DecodeBatteryInfo(InfoBatteria);
            StringFormat alignFormatToRight = new StringFormat();
            alignFormatToRight.Alignment = StringAlignment.Far;
            // Every row uses the height of the first caption, plus 2 pixels of spacing.
            SizeF infoSize = g.MeasureString(info2[i],fontAxis);
            for (i = 0; i < 14; ++i)
            {
                g.DrawString(info2[i], fontAxis, new SolidBrush(noteColor), (float)bound_left, (float)yInfoI);
                g.DrawString(info_bat[i], fontAxis, new SolidBrush(noteColor), (float)(bound_left + 180), (float)yInfoI);

                yInfoI = yInfoI + infoSize.Height + 2;

            }
            // After the loop i is 14, so this line draws the flag caption and value together after
            // an extra 5-pixel gap.
            yInfoI = yInfoI + infoSize.Height + 5;
            g.DrawString(info2[i] + info_bat[i], fontAxis, new SolidBrush(noteColor), (float)bound_left, (float)yInfoI);
            yInfoI = borderBottom - 30;
            // The second column restarts one row below the first column's starting position.
            yInfoI = yInfoI + infoSize.Height + 2;
            for (i = 15; i < 28; ++i)
            {
                g.DrawString(info2[i], fontAxis, new SolidBrush(noteColor), (float)(bound_left + 350), (float)yInfoI);
                g.DrawString(info_bat[i], fontAxis, new SolidBrush(noteColor), (float)(bound_right - 50), (float)yInfoI, alignFormatToRight);

                yInfoI = yInfoI + infoSize.Height + 2;

            }
        }
        #endregion
    }

}
