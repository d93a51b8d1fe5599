/*
 * Parses short text commands made of a two-letter code, a one-digit parameter, an optional
 * fixed-width data field and a ';' terminator, and builds the text reply for each one.
 * DecodeCommand picks a block by the two-letter prefix. ExtractCmdFields or ExtractCmdFieldsP2
 * splits the fields and returns 0 for a bare request (get) or 1 for a command carrying data (set).
 * The block then calls the matching get or set method on the first registered IRemoteCmd handler
 * and builds the reply only when that method's return value signals success. Handlers live in a
 * list managed through the Add, Insert and Remove methods, and decoding calls only the one at
 * index 0, so one must be added before any command can be answered.
 */
using System;
using System.Collections.Generic;

namespace VECTOR
    {
    /// <summary>
    /// Holds the handler list and the identifier string, and turns one command string into one
    /// reply string for each DecodeCommand call; no state carries over between calls apart from the
    /// handler list.
    /// </summary>
    public class RemoteCmdDecoder
        {
        /// <summary>
        /// Widths of the fixed header: the command code takes indexes 0 and 1, p1 sits at index 2,
        /// and p2 (used only by the two-parameter layout) sits at index 3. The terminator follows
        /// either directly or after the data field. For "MK12;" the code is "MK", p1 is "1", p2 is
        /// "2" and ';' is at index 4.
        /// </summary>
        private const int TCP_CMD_N_CHARS = 2;
        private const int TCP_P1_N_DIGITS = 1;
        private const int TCP_P2_N_DIGITS = 1;
        private const int TCP_END_N_CHARS = 1;

        /// <summary>
        /// Data-field widths in characters for individual commands. Each is passed as dataLen to
        /// the extraction helpers and, where a numeric reply is built, turned into a "D" format
        /// string so the reply pads to the same width, for example "D6" for BW.
        /// </summary>
        private const int TCP_CF_N_DIGITS = 11;
        private const int TCP_BW_N_DIGITS = 6;
        private const int TCP_MS_N_DIGITS = 3;
        private const int TCP_PW_N_DIGITS = 3;
        private const int TCP_GP_N_DIGITS = 4;

        private const int TCP_CMD_SC_CHARS = 4;
        private const int TCP_CMD_TI_CHARS = 48;
        /// <summary>
        /// The LP data field is 64 characters; leading '0' padding is stripped from it before use.
        /// </summary>
        private const int TCP_LP_N_DIGITS = 64;

        /// <summary>
        /// More data-field widths; PS uses the TP width, and the PC field is the widest at 33
        /// characters.
        /// </summary>
        private const int TCP_VF_N_DIGITS = 5;
        private const int TCP_VL_N_DIGITS = 3;
        private const int TCP_RG_N_DIGITS = 8;
        private const int TCP_SA_N_DIGITS = 32;
        private const int TCP_TA_N_DIGITS = 4;
        private const int TCP_PT_N_DIGITS = 5;
        private const int TCP_TP_N_DIGITS = 5;
        private const int TCP_PC_N_DIGITS = 33;


        /// <summary>
        /// Values a caller can receive through DecodeCommand's encodingType out parameter.
        /// </summary>
        public const int ENC_NO_ENCODING = 1;
        public const int ENC_ASCII7BIT = 2;

        //Classe implementativa dei comandi di interfaccia
        List<IRemoteCmd> _iRemoteCmdList;

        //ID associato al decodificatore
        //serve nella comunicazione con le web socket
        string _id;

        /// <summary>
        /// The list starts empty, so DecodeCommand yields "???" for every command until a handler
        /// has been added.
        /// </summary>
        public RemoteCmdDecoder ()
            {
            _iRemoteCmdList = new List<IRemoteCmd> ();
            _id = string.Empty;
            }

        #region Lista parser dei comandi remoti

        public string GetID ()
            {
            return _id;
            }

        /// <summary>
        /// Stores the value as given, null included; nothing in the decoding path reads it.
        /// </summary>
        public void SetID (string id)
            {
            _id = id;
            }


        /// <summary>
        /// Returns null, without throwing, when the list is empty or the index lies outside
        /// 0..Count-1; otherwise returns the handler stored at that index.
        /// </summary>
        public IRemoteCmd GetRemoteCmdInterfaceItem (int idx)
            {
            IRemoteCmd iRem = null;
            if (IsRemoteCmdListNullOrEmpty ())
                {
                return iRem;
                }
            if (IsRemoteCmdItemOutOfRange (idx))
                {
                return iRem;
                }
            iRem = _iRemoteCmdList[idx];
            return iRem;
            }

        /// <summary>
        /// Appends at the end of the list, so the first handler added sits at index 0 and is the
        /// only one DecodeCommand calls. List.Add accepts null and duplicates; if the Add throws,
        /// the method returns false instead of propagating.
        /// </summary>
        public bool AddRemoteCmdInterfaceItem (IRemoteCmd irem)
            {
            bool res = false;
            try
                {
                _iRemoteCmdList.Add (irem);
                res = true;
                }
            catch (Exception ex)
                {
                res = false;
                }
            return res;
            }

        /// <summary>
        /// Removes the first entry equal to the argument and returns false when the list is empty,
        /// when no entry matches, or when the call throws. When a handler occurs more than once,
        /// only the first occurrence goes.
        /// </summary>
        public bool RemoveRemoteCmdInterfaceItem (IRemoteCmd irem)
            {
            bool res = false;
            if (IsRemoteCmdListNullOrEmpty ())
                {
                return res;
                }
            try
                {
                res = _iRemoteCmdList.Remove (irem);
                }
            catch (Exception ex)
                {
                res = false;
                }
            return res;
            }

        /// <summary>
        /// Only accepts an index inside the current range 0..Count-1. Inserting into an empty list,
        /// or at idx equal to Count (the end), returns false, and Add must be used for those cases.
        /// Inserting at 0 changes which handler DecodeCommand talks to.
        /// </summary>
        public bool InsertRemoteCmdInterfaceItem (IRemoteCmd irem, int idx)
            {
            bool res = false;
            if (IsRemoteCmdListNullOrEmpty ())
                {
                return res;
                }
            if (IsRemoteCmdItemOutOfRange (idx))
                {
                return res;
                }
            try
                {
                _iRemoteCmdList.Insert (idx, irem);
                res = true;
                }
            catch (Exception ex)
                {
                res = false;
                }
            return res;
            }

        /// <summary>
        /// Deletes the entry at idx after the same emptiness and range checks as Insert; removing
        /// index 0 makes the next handler the one DecodeCommand calls.
        /// </summary>
        public bool RemoveRemoteCmdInterfaceItem (int idx)
            {
            bool res = false;
            if (IsRemoteCmdListNullOrEmpty ())
                {
                return res;
                }
            if (IsRemoteCmdItemOutOfRange (idx))
                {
                return res;
                }
            try
                {
                _iRemoteCmdList.RemoveAt (idx);
                res = true;
                }
            catch (Exception ex)
                {
                res = false;
                }
            return res;
            }

        /// <summary>
        /// Returns false when there is nothing to clear. After RemoveRange it re-checks the list,
        /// so true means the list was non-empty before the call and is empty after it.
        /// </summary>
        public bool RemoveAllRemoteCmdInterfaceItem ()
            {
            bool res = false;
            if (IsRemoteCmdListNullOrEmpty ())
                {
                return res;
                }
            int nElem = _iRemoteCmdList.Count;
            try
                {
                _iRemoteCmdList.RemoveRange (0, nElem);
                if (IsRemoteCmdListNullOrEmpty ())
                    {
                    res = true;
                    }
                else
                    {
                    res = false;
                    }
                }
            catch (Exception ex)
                {
                res = false;
                }
            return res;
            }


        /// <summary>
        /// Null and a zero count are treated alike, so every list operation that calls this returns
        /// its failure value in both cases.
        /// </summary>
        bool IsRemoteCmdListNullOrEmpty ()
            {
            if (_iRemoteCmdList == null)
                {
                return true;
                }
            if (_iRemoteCmdList.Count == 0)
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Valid indexes are 0 to Count-1. With three handlers, 0, 1 and 2 pass, while -1 and 3 are
        /// out of range. It reads Count directly, so callers run the null or empty check first.
        /// </summary>
        bool IsRemoteCmdItemOutOfRange (int idx)
            {
            if ((idx < 0) || (idx >= _iRemoteCmdList.Count))
                {
                return true;
                }
            return false;
            }
        #endregion Lista IRemoteCmd

        /// <summary>
        /// Copies the raw UTF-16 code units into a byte array of two bytes per character, in the
        /// machine's native byte order. On a little-endian machine "AB" becomes the bytes 41 00 42
        /// 00.
        /// </summary>
        byte[] GetBytes (string str)
            {
            byte[] bytes = new byte[str.Length * sizeof (char)];
            System.Buffer.BlockCopy (str.ToCharArray (), 0, bytes, 0, bytes.Length);
            return bytes;
            }

        /// <summary>
        /// Reverses GetBytes by copying raw bytes back into a char array half as long. BlockCopy
        /// copies bytes.Length bytes, so the input length has to be even for the copy to fit the
        /// array.
        /// </summary>
        string GetString (byte[] bytes)
            {
            char[] chars = new char[bytes.Length / sizeof (char)];
            System.Buffer.BlockCopy (bytes, 0, chars, 0, bytes.Length);
            return new string (chars);
            }

        /// <summary>
        /// Splits a command laid out as two code characters, one p1 digit and then either ';' alone
        /// or dataLen data characters followed by ';'. Returns 0 for a request, 1 for a
        /// data-carrying command, -2 when the character after the data is not ';', and -1 when the
        /// string is too short. For example, "BW1;" gives p1 "1" and result 0, while "BW1001000;"
        /// with dataLen 6 gives p1 "1", data "001000", end ";" and result 1.
        /// </summary>
        int ExtractCmdFields (string cmd, int dataLen, out string p1, out string data, out string end)
            {
            // Starts at -1 so that any path that neither classifies the string nor reaches the
            // catch still reports a malformed command.
            int res = -1;

            // The out values are cleared first, so a caller sees empty strings rather than stale
            // values when extraction fails midway.
            p1 = "";
            data = "";
            end = "";

            try
                {
                // Parsing starts at index 2 because the code characters were already matched by
                // StartsWith in DecodeCommand.
                int idx = TCP_CMD_N_CHARS;
                p1 = cmd.Substring (idx, TCP_P1_N_DIGITS);
                idx += TCP_P1_N_DIGITS;
                //Controllo : verifico se il comando e' completo
                end = cmd.Substring (idx, TCP_END_N_CHARS);
                if (end != ";")//se non e' un comando solo con il terminatore estraggo gli altri campi
                    {
                    // The character just read as a possible terminator is the first data
                    // character, so the data read starts at that same index. A data field whose
                    // first character is ';' is therefore taken as a request.
                    data = cmd.Substring (idx, dataLen);
                    idx += dataLen;
                    // The terminator must sit right after the data field. Characters after it are
                    // never read, so "BW1;xyz" is still a request.
                    end = cmd.Substring (idx, TCP_END_N_CHARS);
                    if (end != ";")//se la stringa non e' terminata correttamente errore
                        {
                        res = -2;
                        }
                    else//se e' tutto ok ritorno il codice relativo ad un comando di set : ovvero completo di dati
                        {
                        res = 1;
                        }
                    }
                else//se la stringa  e' terminata correttamente solo col carattere di terminazione allora e' una richiesta
                    {
                    res = 0;
                    }
                }
            catch (Exception )
                {
                // Substring throws ArgumentOutOfRangeException when the string ends before a field
                // does. "BW1", for example, fails on the terminator read and yields -1, which
                // matches neither branch in DecodeCommand.
                res = -1;
                }
            return res;
            }


        /// <summary>
        /// Same rules and return codes as ExtractCmdFields, but with two one-digit parameters
        /// before the data, so the data starts at index 4. "MK12;" is a request, while "MK12"
        /// followed by eleven digits and ';' is a set.
        /// </summary>
        int ExtractCmdFieldsP2 (string cmd, int dataLen, out string p1, out string p2, out string data, out string end)
            {
            int res = -1;

            p1 = "";
            p2 = "";
            data = "";
            end = "";

            try
                {
                int idx = TCP_CMD_N_CHARS;

                p1 = cmd.Substring (idx, TCP_P1_N_DIGITS);
                idx += TCP_P1_N_DIGITS;

                p2 = cmd.Substring (idx, TCP_P2_N_DIGITS);
                idx += TCP_P2_N_DIGITS;
                //Controllo : verifico se il comando e' completo
                end = cmd.Substring (idx, TCP_END_N_CHARS);
                if (end != ";")//se non e' un comando solo con il terminatore estraggo gli altri campi
                    {
                    data = cmd.Substring (idx, dataLen);
                    idx += dataLen;
                    end = cmd.Substring (idx, TCP_END_N_CHARS);
                    if (end != ";")//se la stringa non e' terminata correttamente errore
                        {
                        res = -2;
                        }
                    else//se e' tutto ok ritorno il codice relativo ad un comando di set : ovvero completo di dati
                        {
                        res = 1;
                        }
                    }
                else//se la stringa  e' terminata correttamente solo col carattere di terminazione allora e' una richiesta
                    {
                    res = 0;
                    }
                }
            catch (Exception ex)
                {
                res = -1;
                }
            return res;
            }


        /// <summary>
        /// Formats a float into a fixed-width signed decimal string of dataLen characters, where
        /// dataIntLen is the number of integer digits. With dataLen 8 and dataIntLen 3, the mask is
        /// "000.000" and 12.5 becomes "+012.500". The sign and the point take the two remaining
        /// characters.
        /// </summary>
        string FloatToDigit (float data, int dataLen, int dataIntLen)
            {
            string str = "";
            string temp = "";

            string format = "";

            int decIdx = 0;

            //costruisco la maschera
            for (int i=0;i<dataIntLen;i++)//per ogni cifra della parte intera
                {
                format += "0";//aggiungo uno zero alla maschera
                }
            format += ".";//aggiungo il punto decimale
            // The decimal-digit count is dataLen - dataIntLen - 2, since the sign and the point
            // also count toward dataLen. With dataLen 8 and dataIntLen 3, the loop runs for i = 4,
            // 5 and 6 and adds three zeros.
            for (int i=dataIntLen+1;i<dataLen-1;i++)//per ogni cifra della parte decimale
                {
                format += "0";//aggiungo uno zero alla maschera
                }
            int x = 0;
            // The sign test uses the floor of the value. Zero and positives get an explicit '+',
            // while -0.5 floors to -1, so no '+' is added and ToString supplies the '-' itself.
            x = System.Convert.ToInt32 (Math.Floor (data));
            
            if (x >= 0)
                {
                str += "+";
                }
            str += data.ToString (format);

            //nel caso in cui abbia convertito in una stringa dove il carattere di delimitazione della parte
            //decimale non e' il '.' lo sostituisco con il '.'
            decIdx = str.IndexOf (",");
            // Only the first comma is replaced. Index 0 is skipped because it holds the sign, so a
            // comma can only appear after it.
            if(decIdx > 0)
                {
                temp = str.Remove (decIdx, 1);
                str = temp.Insert (decIdx, ".");
                }
            return str;
            }



        /// <summary>
        /// Matches the command's two-letter prefix against each supported code and returns the
        /// reply text, or "???" when the prefix is unknown, the fields are malformed, a value does
        /// not parse, the handler reports failure or anything throws. The prefixes are all
        /// distinct, so at most one block runs per call. Success codes differ from command to
        /// command (greater than 0, equal to 0, equal to 1, or not 0) and must match what the
        /// corresponding IRemoteCmd method returns.
        /// </summary>
        public string DecodeCommand (string Cmd, out int encodingType)
            {
            // Stays "???" unless a block completes its reply; the blocks only overwrite it on
            // success.
            string xdc = "???";

            // This is the only assignment to encodingType, so every return, "???" included,
            // reports ENC_ASCII7BIT.
            encodingType = RemoteCmdDecoder.ENC_ASCII7BIT;

            // An empty but non-null list is not caught here. In that case the [0] indexer inside a
            // block throws, the block's catch swallows it, and the result is "???".
            if (_iRemoteCmdList == null)
                {
                return xdc;
                }

            // MW has a one-digit data field. "MW1;" asks the handler for the mode of parameter 1
            // and, when it returns a positive value, replies "MW1" plus the mode as one digit and
            // ';'.
            if (Cmd.StartsWith ("MW"))
                {
                int MWcode = 0;
                try
                    {
                    string p1 = "";
                    string mw = "";
                    string end = "";
                    int res = 0;

                    string reply="";
                    string fmt = "";

                    int p1Val = -1;

                    //Estrazione campi del comando
                    reply = "MW";

                    res = ExtractCmdFields (Cmd, 1, out p1, out mw, out end);

                    fmt = "D1";

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            // A positive return means success for both the MW get and the MW set.
                            res = _iRemoteCmdList[0].RemoteGetModeWork (p1Val, out MWcode);
                            if (res > 0)
                                {
                                mw = MWcode.ToString (fmt);
                                //costruzione riposta
                                reply += p1;
                                reply += mw;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))
                            {
                            if (int.TryParse(mw, out MWcode))
                                {
                                res = _iRemoteCmdList[0].RemoteSetModeWork (p1Val, MWcode);
                                if (res > 0)
                                    {
                                    // When the setter returns 1, the reply echoes the received p1;
                                    // any other positive result puts the digit 1 in that position.
                                    // The received mode digit follows either way.
                                    if (res == 1)
                                        {
                                        reply += p1;
                                        }
                                    else
                                        {
                                        reply += "1";
                                        }
                                    reply += mw;
                                    reply += end;
                                    xdc = reply;
                                    }
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione MW

            // SF carries an 11-digit unsigned value. A get of "SF1;" returning 2400000000 replies
            // "SF1" + "02400000000" + ";", because "D11" left-pads the ten-digit number with one
            // zero.
            if (Cmd.StartsWith ("SF"))
                {
                uint loCode = 0;
                try
                    {
                    string p1 = "";
                    string mk = "";
                    string end = "";
                    int res = 0;

                    string reply = "";
                    string fmt = "";

                    int p1Val = -1;

                    //Estrazione campi del comando
                    reply = "SF";

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_CF_N_DIGITS, out p1, out mk, out end);

                    fmt = "D" + RemoteCmdDecoder.TCP_CF_N_DIGITS.ToString ();

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetLoFreq (p1Val, out loCode);
                            if (res > 0)
                                {
                                mk = loCode.ToString (fmt);
                                //costruzione riposta
                                reply += p1;
                                reply += mk;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))
                            {
                            // uint.TryParse fails for an 11-digit field above 4294967295, so such
                            // a set gets no reply and the result stays "???".
                            if (uint.TryParse (mk, out loCode))
                                {
                                res = _iRemoteCmdList[0].RemoteCmdSetLoFreq (p1Val, loCode);
                                if (res > 0)
                                    {
                                    // A successful set echoes the whole request string unchanged
                                    // as the reply.
                                    xdc = Cmd;
                                    }
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }

            // BW carries a six-digit value. A get returning 1000 replies "BW1001000;", for
            // example, since "D6" pads 1000 to "001000".
            if (Cmd.StartsWith ("BW"))
                {
                int bwCode = 0;
                try
                    {
                    string p1 = "";
                    string mk = "";
                    string end = "";
                    int res = 0;

                    string reply = "";
                    string fmt = "";

                    int p1Val = -1;

                    //Estrazione campi del comando
                    reply = "BW";

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_BW_N_DIGITS, out p1, out mk, out end);

                    fmt = "D" + RemoteCmdDecoder.TCP_BW_N_DIGITS.ToString ();

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetBw (p1Val, out bwCode);
                            if (res > 0)
                                {
                                mk = bwCode.ToString (fmt);
                                //costruzione riposta
                                reply += p1;
                                reply += mk;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))
                            {
                            if (int.TryParse (mk, out bwCode))
                                {
                                res = _iRemoteCmdList[0].RemoteCmdSetBw (p1Val, bwCode);
                                if (res > 0)
                                    {
                                    // The reply carries the setter's return value, not the
                                    // requested value, padded to six digits with "D6"; only
                                    // positive returns produce a reply.
                                    mk = res.ToString (fmt);
                                    reply += p1;
                                    reply += mk;
                                    reply += end;
                                    xdc = reply;
                                    }
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione BW


            // MS passes its three-character field to the handler as a string in both directions,
            // with no numeric parsing here. A get succeeds on a positive return, and a set on a
            // return of 0.
            if (Cmd.StartsWith ("MS"))
                {

                try
                    {
                    string p1 = "";
                    string mk = "";
                    string end = "";
                    int res = 0;

                    string reply = "";
                    string fmt = "";

                    int p1Val = -1;

                    //Estrazione campi del comando
                    reply = "MS";

                    res = ExtractCmdFields (Cmd, 3, out p1, out mk, out end);

                    fmt = "D" + RemoteCmdDecoder.TCP_MS_N_DIGITS.ToString ();
                    //parsing setting di misura
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetMeasSet (p1Val, out mk);
                            if (res > 0)
                                {                               
                                reply += p1;
                                reply += mk;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))//se il campo 1 e' corretto
                            {
                            string mkCur = "";
                            // The handler supplies the setting now in force through mkCur, and
                            // that value, not the requested one, goes into the reply.
                            res = _iRemoteCmdList[0].RemoteCmdSetMeasSet (p1Val, mk, out mkCur);
                            if (res == 0)
                                {
                                reply += p1;
                                reply += mkCur;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }

            // MK uses the two-parameter layout with an 11-character data field. Both handler calls
            // also receive the width 11 so they can size their own output strings.
            if (Cmd.StartsWith ("MK"))
                {
                try
                    {
                    string p1 = "";
                    string p2 = "";
                    string mk = "";
                    string end = "";
                    int res = 0;

                    string reply = "";

                    int p1Val = -1;
                    int p2Val = -1;

                    uint mkCur = 0;
                    //Estrazione campi del comando
                    reply = "MK";

                    res = ExtractCmdFieldsP2 (Cmd, TCP_CF_N_DIGITS, out p1, out p2, out mk, out end);
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val) && int.TryParse (p2, out p2Val))
                            {
                            string mkData1 = "";
                            string mkData2 = "";
                            res = _iRemoteCmdList[0].RemoteCmdGetMK (p1Val, p2Val, out mkData1, out mkData2, RemoteCmdDecoder.TCP_CF_N_DIGITS);
                            if (res == 0)
                                {
                                reply += p1;
                                reply += p2;
                                // The get reply joins the two strings from the handler back to
                                // back after p1 and p2, then adds the terminator. A get succeeds
                                // only on a return of 0.
                                reply += mkData1;
                                reply += mkData2;
                                reply += end;
                                xdc = reply;
                                }
                            }                       
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val) && int.TryParse (p2, out p2Val) && uint.TryParse (mk, out mkCur))
                            {
                            // The three fields must all parse, p1 and p2 as int and the data as
                            // uint, before the handler is called. The handler then overwrites mk
                            // with the text placed in the reply.
                            res = _iRemoteCmdList[0].RemoteCmdSetMK (p1Val, p2Val, mkCur, out mk, RemoteCmdDecoder.TCP_CF_N_DIGITS);
                            if (res == 0)
                                {
                                reply += p1;
                                reply += p2;
                                reply += mk;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }


                }

            // EM carries two characters in its data field. The get reply inserts whatever string
            // the handler returns, and a get succeeds on a return of 0.
            if (Cmd.StartsWith ("EM"))
                {
                try
                    {
                    string p1 = "";
                    string p2 = "";
                    string end = "";
                    int res = 0;

                    string reply="";
                    int p1Val = -1;
                    string enable = "";

                    //Estrazione campi del comando
                    reply  = "EM";
                    res = ExtractCmdFields (Cmd, 2, out p1, out p2, out end);
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetMKenable (p1Val, out enable);
                            if (res == 0)
                                {
                                reply += p1;
                                reply += enable;
                                reply += end;
                                xdc = reply; 
                                }
                            }

                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))//se il campo 1 e' corretto
                            {
                            // Result 1 guarantees the data field is exactly two characters, so
                            // both indexes exist. Each character goes to the handler as a separate
                            // argument, and a return of 0 makes the request itself the reply.
                            char mk1 = p2[0];
                            char mk2 = p2[1];
                            res = _iRemoteCmdList[0].RemoteCmdSetMKenable (p1Val, mk1, mk2);
                            if (res == 0)
                                {
                                xdc = Cmd;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }

                }

            // ML carries a single character. Get and set both succeed on a return of 0, and a
            // successful set echoes the request unchanged.
            if (Cmd.StartsWith ("ML"))
                {
                try
                    {
                    string p1 = "";
                    string p2 = "";
                    string end = "";
                    int res = 0;

                    string reply = "";
                    int p1Val = -1;
                    string layout = "";

                    //Estrazione campi del comando
                    reply = "ML";
                    res = ExtractCmdFields (Cmd, 1, out p1, out p2, out end);
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetMKlayout (p1Val, out layout);
                            if (res == 0)
                                {
                                reply += p1;
                                reply += layout;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))//se il campo 1 e' corretto
                            {
                            char ml = p2[0];
                            res = _iRemoteCmdList[0].RemoteCmdSetMKlayout (p1Val, ml);
                            if (res == 0)
                                {
                                xdc = Cmd;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }

            // MM has only a set branch. A request such as "MM1;" extracts as result 0, matches
            // nothing below, and leaves the result "???".
            if (Cmd.StartsWith ("MM"))
                {
                try
                    {
                    string p1 = "";
                    string p2 = "";
                    string end = "";
                    int res = 0;

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, 2, out p1, out p2, out end);
                    if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))//se il campo 1 e' corretto
                            {
                            // The two data characters are split into separate arguments for the
                            // handler; the reply on success is the unchanged request.
                            char ml   = p2[0];
                            char mode = p2[1];
                            
                            res = _iRemoteCmdList[0].RemoteCmdSetMKmove (p1Val, ml, mode);
                            if (res == 0)
                                {
                                xdc = Cmd;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }


            // PW works with a three-character field. Shorter strings from the handler are
            // left-padded with '0', so "7" becomes "007", and longer ones pass through unchanged.
            // A get succeeds only on a return of 1.
            if (Cmd.StartsWith ("PW"))
                {
                int pwCode = 0;
                try
                    {
                    string p1 = "";
                    string mk = "";
                    string end = "";
                    string temp = "";

                    int res = 0;

                    string reply = "";

                    int p1Val = -1;

                    //Estrazione campi del comando
                    reply = "PW";

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_PW_N_DIGITS, out p1, out mk, out end);

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetPw (p1Val, out temp);
                            if(res==1)
                                {
                                if (temp.Length < 3)
                                    {
                                    mk = temp.PadLeft (3, '0');
                                    }
                                else
                                    {
                                    mk = temp;
                                    }
                                //costruzione riposta
                                reply += p1;
                                reply += mk;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))
                            {
                            // Drops everything before the '-' so int.TryParse accepts padded
                            // input: "0-5" becomes "-5". If there is no '-', the whole field is
                            // parsed as it is, so "005" gives 5.
                            mk = mk.Substring (Math.Max (0, mk.IndexOf ('-')));
                            if (int.TryParse (mk, out pwCode))
                                {
                                res = _iRemoteCmdList[0].RemoteCmdSetPw (p1Val, pwCode, out temp);
                                // Any non-zero return counts as success for the set. The reply
                                // shows the string the handler hands back, padded the same way as
                                // in the get.
                                if (res != 0)
                                    {
                                    if (temp.Length < 3)
                                        {
                                        mk = temp.PadLeft (3, '0');
                                        }
                                    else
                                        {
                                        mk = temp;
                                        }
                                    reply += p1;
                                    reply += mk;
                                    reply += end;
                                    xdc = reply;
                                    }
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione PW

            // MF carries a two-digit value. The get passes width 2 to the handler and succeeds on
            // a positive return, while the set requires a return of exactly 1 and echoes the
            // request.
            if (Cmd.StartsWith ("MF"))
                {

                try
                    {
                    string p1 = "";
                    string mk = "";
                    string end = "";
                    int res = 0;

                    string reply = "";

                    int p1Val = -1;
                    int mkVal = -1;

                    //Estrazione campi del comando
                    reply = "MF";

                    res = ExtractCmdFields (Cmd, 2, out p1, out mk, out end);

                    //parsing setting di misura
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetMeasFormat (p1Val, out mk, 2);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += mk;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val) && int.TryParse (mk, out mkVal))//se il campo 1 e' corretto
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetMeasFormat (p1Val, mkVal);
                            if (res == 1)
                                {
                                xdc = Cmd;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione MF

            // GP carries a four-digit value formatted with "D4". The get succeeds on a return of
            // 1. The set succeeds on any non-zero return and replies with the value the handler
            // returns in gpVal, so 25 becomes "GP10025;" for p1 1.
            if (Cmd.StartsWith ("GP"))
                {
                int gpCode = 0;
                try
                    {
                    string p1 = "";
                    string gp = "";
                    string end = "";
                    int res = 0;

                    string reply = "";
                    string fmt = "";

                    int p1Val = -1;
                    int gpVal = -1;

                    //Estrazione campi del comando
                    reply = "GP";

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_GP_N_DIGITS, out p1, out gp, out end);

                    fmt = "D" + RemoteCmdDecoder.TCP_GP_N_DIGITS.ToString ();

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetGP (p1Val, out gpCode);
                            if (res == 1)
                                {
                                gp = gpCode.ToString (fmt);
                                //costruzione riposta
                                reply += p1;
                                reply += gp;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val) && int.TryParse (gp, out gpCode))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetGP (p1Val, gpCode, out gpVal);
                            if (res != 0)
                                {
                                gp = gpVal.ToString (fmt);
                                reply += p1;
                                reply += gp;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione GP

            // CL carries a one-digit mode. A get succeeds on a return of 1, and a set succeeds on
            // any non-zero return, placing the handler's p2Val in the reply formatted with "D1".
            if (Cmd.StartsWith ("CL"))
                {
                int calMode = 0;
                try
                    {
                    string p1 = "";
                    string p2 = "";
                    string end = "";
                    int res = 0;

                    string reply = "";
                    string fmt = "";

                    int p1Val = -1;
                    int p2Val = -1;

                    //Estrazione campi del comando
                    reply = "CL";

                    res = ExtractCmdFields (Cmd, 1, out p1, out p2, out end);

                    fmt = "D1";

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetCAL (p1Val, out calMode);
                            if (res == 1)
                                {
                                p2 = calMode.ToString (fmt);
                                //costruzione riposta
                                reply += p1;
                                reply += p2;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val) && int.TryParse (p2, out calMode))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetCAL (p1Val, calMode, out p2Val);
                            if (res != 0)
                                {
                                p2 = p2Val.ToString (fmt);
                                reply += p1;
                                reply += p2;
                                reply += "6";
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione CL

            // SC carries five characters. A get succeeds on a return of 0 and replies with the
            // handler's string as is.
            if (Cmd.StartsWith("SC"))
                {
                    try
                    {
                        string p1 = "";
                        string p2 = "";
                        string p3 = "";
                        string end = "";
                        int res = 0;

                        string reply = "";

                        int p1Val = -1;
                        int p2Val = -1;

                        double p3Val = 0.0;
                        //Estrazione campi del comando
                        reply = "SC";

                        res = ExtractCmdFields(Cmd, 5, out p1, out p2, out end);

                        if (res == 0)//comando di get
                        {
                            if (int.TryParse(p1, out p1Val))
                            {
                                res = _iRemoteCmdList[0].RemoteCmdGetScaleTrace(p1Val, out p2);
                                if (res == 0)
                                {
                                    reply += p1;
                                    reply += p2;
                                    reply += end;
                                    xdc = reply;
                                }
                            }
                        }
                        else if (res == 1)// comando di set
                        {
                            //estrazione valori da impostare
                            if (int.TryParse(p1, out p1Val))
                            {
                                // The first data character is parsed as a one-digit selector, and
                                // the remaining four characters hold a number. A set with a
                                // non-digit first character gets no reply.
                                p3 = p2.Substring(0, 1);
                                 if(int.TryParse(p3, out p2Val))
                                 {
                                    // The search for '-' starts at index 1 so the selector is
                                    // skipped. For "20-12" the minus is at index 2, so "-12" is
                                    // parsed, giving -12 with selector 2. For "10025" there is no
                                    // minus, so "0025" is parsed, giving 25 with selector 1.
                                    int idx = p2.IndexOf('-', 1);
                                    if (idx >= 0)
                                     {
                                      p3Val = Convert.ToDouble(p2.Substring(idx));
                                    }
                                    else
                                    {
                                      p3Val = Convert.ToDouble(p2.Substring(1));
                                    }
                                    res = _iRemoteCmdList[0].RemoteCmdSetScaleTrace(p1Val, p2Val, p3Val, out p3Val);
                                    if (res == 0)
                                    {
                                        // The handler returns the value now in force through
                                        // p3Val, and it is printed with the current culture and
                                        // left-padded to four characters: 25 becomes "0025" and
                                        // 3.5 becomes "03.5".
                                        p2 = p3Val.ToString();
                                        if (p2.Length < 4)
                                        {
                                            p2 = p2.PadLeft(4, '0');
                                        }
                                        reply += p1;
                                        reply += p2;
                                        reply += end;
                                        xdc = reply;
                                    }
                               }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }//FINE gestione SC

            // SN has a data width of 0, so only "SN" + digit + ";" is accepted. Any other
            // character after p1 yields -2 and no reply.
            if (Cmd.StartsWith ("SN"))
                {

                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, 0, out p1, out qp, out end);

                    if (res == 0 && (int.TryParse (p1, out p1Val)))
                        {
                        res = _iRemoteCmdList[0].RemoteCmdGetSerialNum (p1Val, out qp);
                        if (res > 0)
                            {
                            reply = "SN";
                            reply += p1;
                            reply += qp;
                            reply += end;
                            xdc = reply;
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione SN

            // GR follows the same get-only, zero-width layout as SN; a positive return puts the
            // handler's string between p1 and the terminator.
            if (Cmd.StartsWith ("GR"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, 0, out p1, out qp, out end);

                    if (res == 0 && (int.TryParse (p1, out p1Val)))
                        {
                        res = _iRemoteCmdList[0].RemoteCmdGetGraphic (p1Val, out qp);
                        if (res > 0)
                            {
                            reply = "GR";
                            reply += p1;
                            reply += qp;
                            reply += end;
                            xdc = reply;
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione GR

            // LP carries a 64-character name padded with leading '0's. The padding is stripped and
            // ".xml" appended, so a field ending in "preset1" that is otherwise all zeros becomes
            // "preset1.xml".
            if (Cmd.StartsWith ("LP"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "";

                    int p1Val = -1;

                    //Estrazione campi del comando
                    res = ExtractCmdFields (Cmd, TCP_LP_N_DIGITS, out p1, out qp, out end);

                    //comando di set
                    if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        char[] trim = {'0'};
                        qp = qp.TrimStart (trim);
                        qp = qp + ".xml";
                        if (int.TryParse (p1, out p1Val))
                            {
                            // A reply is built whenever p1 parses, whatever the handler returns.
                            // The return code is written in decimal between p1 and the terminator,
                            // so the caller reads success or failure from that number.
                            res = _iRemoteCmdList[0].RemoteCmdSetPreset (p1Val, qp);
                            reply = "LP";

                            reply += p1;
                            reply += res.ToString ();
                            reply += end;
                            xdc = reply;
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione LP


            // VF carries five characters. A get succeeds on a positive return, and the value
            // string is passed to the handler unparsed.
            if (Cmd.StartsWith ("VF"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "VF";

                    int p1Val = -1;
                    double qpVal = 0.0;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_VF_N_DIGITS, out p1, out qp, out end);

                    //Estrazione campi del comando
                    if (res == 0 && (int.TryParse (p1, out p1Val)))//comando di get
                        {
                        res = _iRemoteCmdList[0].RemoteCmdGetVelocityFactor (p1Val, out qp);
                        if (res > 0)
                            {
                            //costruzione riposta
                            reply += p1;
                            reply += qp;
                            reply += end;
                            xdc = reply;
                            }
                        }

                    else if (res == 1 && (int.TryParse (p1, out p1Val)))// comando di set
                        {
                        // The set has no success check. The reply always carries the double the
                        // handler returns, formatted "0.000", so 0.85 becomes "0.850", which is
                        // five characters.
                        qpVal = _iRemoteCmdList[0].RemoteCmdSetVelocityFactor (p1Val, qp);
                        reply += p1;
                        reply += qpVal.ToString ("0.000");
                        reply += end;
                        xdc = reply;
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione VF

            // VL carries three characters. The get reply puts the handler's string directly after
            // "VL", without the p1 digit, while the set reply carries p1 and the handler's return
            // code in decimal.
            if (Cmd.StartsWith ("VL"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "VL";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_VL_N_DIGITS, out p1, out qp, out end);

                    //Estrazione campi del comando
                    if (res == 0 && (int.TryParse (p1, out p1Val)))//comando di get
                        {
                        res = _iRemoteCmdList[0].RemoteCmdGetVelocityFactorList (p1Val, out qp);
                        if (res > 0)
                            {
                            //costruzione riposta
                            reply += qp;
                            reply += end;
                            xdc = reply;
                            }
                        }

                    else if (res == 1 && (int.TryParse (p1, out p1Val)))// comando di set
                        {
                        res = _iRemoteCmdList[0].RemoteCmdSetVelocityFactorList (p1Val, qp);
                        reply += p1;
                        reply += res.ToString ();
                        reply += end;
                        xdc = reply;
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione VL

            // RG carries eight characters. A get succeeds on a positive return and replies with
            // the handler's string.
            if (Cmd.StartsWith ("RG"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "RG";

                    int p1Val = -1;
                    double qpVal = 0.0;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_RG_N_DIGITS, out p1, out qp, out end);

                    //Estrazione campi del comando
                    if (res == 0 && (int.TryParse (p1, out p1Val)))//comando di get
                        {
                        res = _iRemoteCmdList[0].RemoteCmdGetRange (p1Val, out qp);
                        if (res > 0)
                            {
                            //costruzione riposta
                            reply += p1;
                            reply += qp;
                            reply += end;
                            xdc = reply;
                            }
                        }

                    else if (res == 1 && (int.TryParse (p1, out p1Val)))// comando di set
                        {
                        string temp = "";
                        string result = "";
                        qpVal = _iRemoteCmdList[0].RemoteCmdSetRange (p1Val, qp);
                        // "#.##" keeps at most two decimals and drops leading and trailing zeros,
                        // and the result is left-padded to eight characters. For example, 12.5
                        // becomes "000012.5" and 0 formats as "" and then pads to "00000000".
                        temp = qpVal.ToString ("#.##");
                        if (temp.Length < 8)
                            {
                            result = temp.PadLeft (8, '0');
                            }
                        else
                            {
                            result = temp;
                            }
                        reply += p1;
                        reply += result;
                        reply += end;
                        xdc = reply;
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione RG

            // PA carries a one-digit value. A get succeeds on a positive return; a set requires
            // both fields to parse and replies with the setter's positive return value as one
            // digit.
            if (Cmd.StartsWith ("PA"))
                {
                try
                    {
                    string p1 = "";
                    string a1 = "";
                    string end = "";
                    int res = 0;

                    string reply = "";

                    int p1Val = -1;
                    int a1Val = -1;

                    //Estrazione campi del comando
                    reply = "PA";

                    res = ExtractCmdFields (Cmd, 1, out p1, out a1, out end);

                    string fmt = "D1";

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetPowerAntenna (p1Val, out a1Val);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += a1Val.ToString (fmt);
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val) && int.TryParse (a1, out a1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetPowerAntenna (p1Val, a1Val);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += res.ToString (fmt);
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione PA

            // SA carries a 32-character string passed to the handler unparsed. A successful set
            // replies with the handler's positive return code formatted with "D1" instead of the
            // data.
            if (Cmd.StartsWith ("SA"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "SA";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_SA_N_DIGITS, out p1, out qp, out end);

                    if (res == 0 && (int.TryParse (p1, out p1Val)))//comando di get
                        {
                        res = _iRemoteCmdList[0].RemoteCmdGetSettingAntenna (p1Val, out qp);
                        if (res > 0)
                            {
                            reply += p1;
                            reply += qp;
                            reply += end;
                            xdc = reply;
                            }
                        }

                    else if (res == 1 && (int.TryParse (p1, out p1Val)))// comando di set
                        {
                        res = _iRemoteCmdList[0].RemoteCmdSetSettingAntenna (p1Val, qp);
                        if (res > 0)
                            {
                            reply += p1;
                            reply += res.ToString ("D1");
                            reply += end;
                            xdc = reply;
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione SA

            // TA carries four characters. The set sends the raw string to the handler and replies
            // with its positive integer return padded with "D4", so 30 becomes "0030".
            if (Cmd.StartsWith ("TA"))
                {

                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "TA";
                    int udp;
                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_TA_N_DIGITS, out p1, out qp, out end);

                    string fmt = "D" + RemoteCmdDecoder.TCP_TA_N_DIGITS.ToString ();

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetTimerAntenna (p1Val, out qp);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += qp;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))
                            {
                            udp = _iRemoteCmdList[0].RemoteCmdSetTimerAntenna (p1Val, qp);
                            if (udp > 0)
                                {
                                reply += p1;
                                reply += udp.ToString (fmt);
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione TA

            // PT carries five characters. The get passes that width to the handler for its output,
            // and a successful set replies with the handler's positive return padded to five
            // digits.
            if (Cmd.StartsWith ("PT"))
                {

                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "PT";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_PT_N_DIGITS, out p1, out qp, out end);

                    string fmt = "D" + RemoteCmdDecoder.TCP_PT_N_DIGITS.ToString ();

                    //Estrazione campi del comando
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetTimeAxesPM (p1Val, out qp, TCP_PT_N_DIGITS);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += qp;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetTimeAxesPM (p1Val, qp);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += res.ToString (fmt);
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione PT

            // PS uses the five-character width shared with TP. Both calls pass that width to the
            // handler, and the set reply carries the string the handler returns in tm.
            if (Cmd.StartsWith ("PS"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res   = 0;

                    string reply = "PS";
                    string fmt = "";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_TP_N_DIGITS, out p1, out qp, out end);

                    fmt = "D" + RemoteCmdDecoder.TCP_TP_N_DIGITS.ToString ();

                    //Estrazione campi del comando
                    if (res == 0 && (int.TryParse (p1, out p1Val)))//comando di get
                        {
                        res = _iRemoteCmdList[0].RemoteCmdGetTriggerPM (p1Val, out qp, TCP_TP_N_DIGITS);
                        if (res > 0)
                            {
                            reply += p1;
                            reply += qp;
                            reply += end;
                            xdc = reply;
                            }
                        }

                    else if (res == 1 && (int.TryParse (p1, out p1Val)))// comando di set
                        {
                        res = _iRemoteCmdList[0].RemoteCmdSetTriggerPM (p1Val, qp, out string tm, TCP_TP_N_DIGITS);
                        if (res > 0)
                            {
                            reply += p1;
                            reply += tm;
                            reply += end;
                            xdc = reply;
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione PS


            // DT carries one character. The get passes width 1 to the handler and succeeds on a
            // positive return, while the set parses the digit and echoes the request when the
            // handler returns 1.
            if (Cmd.StartsWith ("DT"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "DT";

                    int p1Val = -1;
                    int valMode = 0;

                    res = ExtractCmdFields (Cmd, 1, out p1, out qp, out end);

                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetDisplayMode (p1Val, out qp, 1);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += qp;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val) && int.TryParse (qp, out valMode))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetDisplayMode (p1Val, valMode);
                            if (res == 1)
                                {
                                xdc = Cmd;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione DT


            // SS has only a get. The screenshot bytes go into the reply as uppercase hexadecimal,
            // two characters per byte, between p1 and the terminator. A null array makes
            // BitConverter throw, which leaves "???".
            if (Cmd.StartsWith ("SS"))
                {
                byte[] x;
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;
                   
                    string reply = "";

                    int p1Val = -1;
                    

                    //Estrazione campi del comando
                    reply = "SS";

                    res = ExtractCmdFields (Cmd, 1, out p1, out qp, out end);

                    if (res == 0 && (int.TryParse (p1, out p1Val)))//comando di get
                        {
                        x = _iRemoteCmdList[0].RemoteCmdGetScreenShot (p1Val);
                        reply += p1;
                        reply += ByteArrayToString (x);
                        reply += end;
                        xdc = reply;
                        }
                    }
                catch (Exception)
                    {
                    }
            }

            // TF carries 64 characters with leading '0's stripped, and no extension is added. As
            // with LP, any parsed p1 gets a reply carrying the handler's return code in decimal.
            if (Cmd.StartsWith ("TF"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "";

                    int p1Val = -1;

                    //Estrazione campi del comando
                    res = ExtractCmdFields (Cmd, 64, out p1, out qp, out end);

                    //comando di set
                    if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        char[] trim = {'0'};
                        qp = qp.TrimStart (trim);
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetTetraFile (p1Val, qp);
                            reply = "TF";

                            reply += p1;
                            reply += res.ToString ();
                            reply += end;
                            xdc = reply;
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione TF

            // TP carries five characters. The get passes width 5 to the handler, and the set
            // succeeds only on a return of 1, replying with the string the handler hands back in
            // xx.
            if (Cmd.StartsWith ("TP"))
                {
                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "TP";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, 5, out p1, out qp, out end);

                    //Estrazione campi del comando
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetTetraParameter (p1Val, out qp, 5);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += qp;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        //estrazione valori da impostare
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetTetraParameter (p1Val, qp, out string xx);
                            if (res == 1)
                                {
                                reply += p1;
                                reply += xx;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione TP

            // PC carries 33 characters passed to the handler as a string. A successful set replies
            // with the string the handler returns in cm, not the request data.
            if (Cmd.StartsWith ("PC"))
                {

                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "PC";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, RemoteCmdDecoder.TCP_PC_N_DIGITS, out p1, out qp, out end);

                    string fmt = "D" + RemoteCmdDecoder.TCP_PC_N_DIGITS.ToString ();

                    //Estrazione campi del comando
                    if (res == 0)//comando di get
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdGetChannel (p1Val, out qp);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += qp;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    else if (res == 1)// comando di set
                        {
                        if (int.TryParse (p1, out p1Val))
                            {
                            res = _iRemoteCmdList[0].RemoteCmdSetChannel (p1Val, qp, out string cm);
                            if (res > 0)
                                {
                                reply += p1;
                                reply += cm;
                                reply += end;
                                xdc = reply;
                                }
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione PC



            // PP is get-only with zero-width data, like SN; the handler's string goes between p1
            // and the terminator when it returns a positive value.
            if (Cmd.StartsWith ("PP"))
                {

                try
                    {
                    string p1 = "";
                    string qp = "";
                    string end = "";
                    int res = 0;

                    string reply = "PP";

                    int p1Val = -1;

                    res = ExtractCmdFields (Cmd, 0, out p1, out qp, out end);

                    if (res == 0 && (int.TryParse (p1, out p1Val)))//comando di get
                        {
                        string p2= "";
                        res = _iRemoteCmdList[0].RemoteCmdGetChannelPwr (p1Val, out p2);
                        if (res > 0)
                            {
                            reply += p1;
                            reply += p2;
                            reply += end;
                            xdc = reply;
                            }
                        }
                    }
                catch (Exception)
                    {
                    }
                }//FINE gestione PP

            // Holds either the reply of the single block that matched and succeeded, or "???".
            return xdc;
            }

        /// <summary>
        /// BitConverter.ToString gives uppercase pairs joined by '-', and those separators are
        /// removed. The bytes 0x1F and 0xA0 become "1F-A0" and then "1FA0", and an empty array
        /// yields an empty string.
        /// </summary>
        public static string ByteArrayToString (byte[] ba)
            {
            string hex = BitConverter.ToString (ba);
            return hex.Replace ("-", "");
            }

        }
    }
