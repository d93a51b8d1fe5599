namespace VECTOR
{
    /// <summary>
    /// Main cell of a decoded TETRA carrier, as the instrument reports it (command
    /// VNA_GET_TETRA_DECODE) or as a scan file stores it.
    /// </summary>
    public class tetra_main
    {
        public uint _dl_usage;
        public uint _cc;
        public uint _tn;
        public uint _fn;
        public uint _mn;
        public uint _mcc;
        public uint _mnc;
        public uint _main_carrier;
        public uint _dl_freq;
        public uint _ul_freq;
        public uint _num_of_ssch;
        public uint _ms_txpwr_max_cell;
        public uint _rxlev_access_min;
        public uint _la;
        /// <summary>Number of neighbour cells in use.</summary>
        public uint _nadjCells;
    }

    /// <summary>
    /// Neighbour cells of a TETRA carrier: index i of every array describes neighbour i. The
    /// arrays always hold 32 entries; the unused ones stay 0.
    /// </summary>
    public class tetra_neighbour
    {
        public const int MaxNeighbours = 32;
        public uint[] _main_carrier = new uint[MaxNeighbours];
        public uint[] _dl_freq = new uint[MaxNeighbours];
        public uint[] _ul_freq = new uint[MaxNeighbours];
        public uint[] _mcc = new uint[MaxNeighbours];
        public uint[] _mnc = new uint[MaxNeighbours];
        public uint[] _la = new uint[MaxNeighbours];
    }

    /// <summary>
    /// Decoding statistics of the TETRA receiver: slots received and bit and frame error rates.
    /// </summary>
    public class tetra_statistics
    {
        public long _totslot;
        public double _berr;
        public double _ferr;
    }

    /// <summary>
    /// One TETRA scan record: the decoded cell, its neighbours and where and how strongly it was
    /// received (rotor angle DEG, level LEV, scanned frequency FreqScan in Hz).
    /// </summary>
    public class TetraInfo
    {
        public int ID;
        public tetra_main main = new tetra_main();
        public tetra_neighbour neighbours = new tetra_neighbour();
        public double DEG;
        public double LEV;
        public uint FreqScan;
        /// <summary>Bit 0 set: the record is a secondary channel of its cell.</summary>
        public byte FLAGS;
    }
}
