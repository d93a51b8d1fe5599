namespace VECTOR
{
  /// <summary>
  /// All fields are strings, so coordinates, height and the CP value keep whatever text format the
  /// caller passes in.
  /// </summary>
  public class GPS_CPMeasureLog  
  {
      public string XCoord; // x coordinate 
      public string YCoord; // y coordinate
      public string TimeUTC; // time when data was taken
      public string Mode; // measurements mode (CP,PM,...)
      public string AntDir; // antenna direction
      public string GroundHeight; // Z coordinate - height above the ground level
      public string CPval; // CP measusrements value

      /// <summary>
      /// Mode is never set here, so it stays null until a caller assigns it.
      /// </summary>
      public GPS_CPMeasureLog(string Xcoord, string Ycoord, string time, string antDir, string groundHeight, string CPval)
      {
          this.XCoord = Xcoord;
          this.YCoord = Ycoord;
          this.TimeUTC = time;
          this.AntDir = antDir;
          this.GroundHeight = groundHeight;
          this.CPval = CPval;   
      }


  } // end main class
} // end namespace.
