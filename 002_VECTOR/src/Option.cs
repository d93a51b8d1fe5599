/*
 * Fetches a per-serial-number option file over SFTP, parses two option bytes from its hex text and
 * compares them with the device's current option bytes, telling the user the outcome in a message
 * box. VerifyOption returns 1 and stores the file's bytes in NewOption1 and NewOption2 only when
 * they differ; every other path returns 0 and leaves those fields untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace VECTOR
{
    class Option
    {
        /// <summary>
        /// Written only by VerifyOption when it returns 1, holding the first and second byte parsed
        /// from the server file.
        /// </summary>
        public byte NewOption1;
        public byte NewOption2;
        public int StartWriteOption;

        private static Random random = new Random();
        
        /// <summary>
        /// Reads two hex digits at each even index, so "1A2B" yields {0x1A, 0x2B}; an odd length
        /// makes the last Substring throw, and a non-hex digit makes Convert.ToByte throw.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
        
        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            
                return new string(Enumerable.Repeat(chars, length)
                    .Select(s => s[random.Next(s.Length)]).ToArray());


        }

        public int VerifyOption(string SerialNumber, byte ActualOpt1, byte ActualOpt2)
        {
            SftpPlugin sftp = new SftpPlugin(46); // Apertura connessione SFTP

            string PathFile = @"/home/" + SerialNumber + ".txt"; // percorso del server dove cercare il file di testo

            string OptString = ""; // Stringa di ritorno della variabile di configurazione

            bool ret = sftp.DownloadFile_and_Read(PathFile, ref OptString); // Prelievo del file di testo. L'output viene caricato sulla stringa OptString
            
            if (ret == true) // Caso Positivo
            {
                // Accepted text is exactly nine characters ending in a newline, i.e. "0x" plus six
                // hex digits such as "0x1A2B3C\n"; trimmed to "1A2B3C", it parses to three bytes
                // of which the first two are read.
                if(OptString.Length ==9 && OptString[OptString.Length-1]=='\n')
                {
                    OptString = OptString.Remove(OptString.Length-1);
                    OptString = OptString.Substring(2); // elimino la stringa "0x"

                    
                    byte FileOption1, FileOption2; // Variabili di output

                    byte[] OptionVect = StringToByteArray(OptString);

                    FileOption1 = OptionVect[0];
                    FileOption2 = OptionVect[1];

                    // Only ActualOpt1 is masked, keeping its low five bits, while FileOption1 is
                    // compared as read: 0xE5 becomes 0x05 and matches a file byte of 0x05.
                    byte temp = 0xE0; 
                    ActualOpt1 = (byte)(ActualOpt1 & ~temp); // Cancello i flags calibrazione e HW

                    // Confronto le opzioni
                    if (ActualOpt1 != FileOption1 || ActualOpt2 != FileOption2)
                    {
                        NewOption1 = FileOption1;
                        NewOption2 = FileOption2;

                        MessageBox.Show("Options have been updated!", "Options", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return 1;
                    
                    }
                    else
                    {
                        MessageBox.Show("Options already updated", "Options Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                }
                else
                {
                    MessageBox.Show("Internal Serial Number not found on Database. Please contact technical support", "Options Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }                
            }
            else
            {
                MessageBox.Show("Error update options. Please, check lan connections.", "Options Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return 0;
        }
    }
}
