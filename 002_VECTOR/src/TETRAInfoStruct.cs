namespace VECTOR
{
    /// <summary>
    /// ConsellationDataLength is stored apart from ConstellationIQData, so it is not updated when
    /// the array is replaced and can differ from the array's Length.
    /// </summary>
    public struct TETRAInfoStruct
    {
        /// <summary>
        /// PI Code of received burst by TETRA
        /// </summary>
        public string PICode;
        /// <summary>
        /// PS information (system info)
        /// </summary>
        public string PS;
        /// <summary>
        /// Radio text sent with contact identification
        /// </summary>
        public string RadioText;

 /// <summary>
        /// Length of ConstellationIQDat
        /// </summary>
        public int ConsellationDataLength;

        /// <summary>
        /// Received contallation data sent by TETRA
        /// </summary>
        public float[] ConstellationIQData;
    }
}
