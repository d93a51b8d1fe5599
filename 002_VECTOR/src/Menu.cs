using System;

namespace VECTOR
{
    /// <summary>
    /// One page of the soft-key menu: the two text lines and the background image of each of the
    /// six keys, and what each input runs while the page is shown. A form builds a new Menu for
    /// every page, shows it with its LoadMenu and sends each key, knob and arrow event to the
    /// matching function of CurrentMenu. The key functions get the key number (1 to 6), the knob
    /// function the direction and step count, the others the value typed in the edit box.
    /// </summary>
    public class Menu
    {
        public string Btn1AStr, Btn1BStr, Btn2AStr, Btn2BStr, Btn3AStr, Btn3BStr;
        public string Btn4AStr, Btn4BStr, Btn5AStr, Btn5BStr, Btn6AStr, Btn6BStr;

        /// <summary>Resource1 image names; "" means no image.</summary>
        public string Btn1ImgResName = "", Btn2ImgResName = "", Btn3ImgResName = "";
        public string Btn4ImgResName = "", Btn5ImgResName = "", Btn6ImgResName = "";

        public Func<int, int> Btn1Function, Btn2Function, Btn3Function, Btn4Function, Btn5Function, Btn6Function;
        public Func<IncrDirection, double, int> KnobFunction;
        /// <summary>Runs when the knob is pressed.</summary>
        public Func<int> KnobKeyFunction;
        public Func<double, int> EnterFunction;
        public Func<double, int> UpArrFunction;
        public Func<double, int> DownArrFunction;
        /// <summary>Runs on PageUp (the upper right hardware key).</summary>
        public Func<double, int> UpRigthFunction;

        /// <summary>
        /// An empty page: no texts, and every input does nothing.
        /// </summary>
        public Menu()
            : this("", "", "", "", "", "", "", "", "", "", "", "",
                   Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, (d, c) => 0, () => 0,
                   Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing)
        {
        }

        /// <summary>
        /// Of the eight value functions, the 1st is Enter, the 4th and 5th the up and down
        /// arrows and the 6th PageUp. Every caller passes a no-op for the 2nd, 3rd, 7th and 8th,
        /// and nothing runs them.
        /// </summary>
        public Menu(string Btn1A, string Btn1B, string Btn2A, string Btn2B, string Btn3A, string Btn3B,
                    string Btn4A, string Btn4B, string Btn5A, string Btn5B, string Btn6A, string Btn6B,
                    Func<int, int> Btn1, Func<int, int> Btn2, Func<int, int> Btn3,
                    Func<int, int> Btn4, Func<int, int> Btn5, Func<int, int> Btn6,
                    Func<IncrDirection, double, int> Knob, Func<int> KnobKey,
                    Func<double, int> Enter, Func<double, int> Unused2, Func<double, int> Unused3,
                    Func<double, int> UpArr, Func<double, int> DownArr, Func<double, int> UpRigth,
                    Func<double, int> Unused7, Func<double, int> Unused8)
        {
            Btn1AStr = Btn1A; Btn1BStr = Btn1B;
            Btn2AStr = Btn2A; Btn2BStr = Btn2B;
            Btn3AStr = Btn3A; Btn3BStr = Btn3B;
            Btn4AStr = Btn4A; Btn4BStr = Btn4B;
            Btn5AStr = Btn5A; Btn5BStr = Btn5B;
            Btn6AStr = Btn6A; Btn6BStr = Btn6B;
            Btn1Function = Btn1; Btn2Function = Btn2; Btn3Function = Btn3;
            Btn4Function = Btn4; Btn5Function = Btn5; Btn6Function = Btn6;
            KnobFunction = Knob;
            KnobKeyFunction = KnobKey;
            EnterFunction = Enter;
            UpArrFunction = UpArr;
            DownArrFunction = DownArr;
            UpRigthFunction = UpRigth;
        }

        public void SetButtonImages(string Img1, string Img2, string Img3, string Img4, string Img5, string Img6)
        {
            Btn1ImgResName = Img1; Btn2ImgResName = Img2; Btn3ImgResName = Img3;
            Btn4ImgResName = Img4; Btn5ImgResName = Img5; Btn6ImgResName = Img6;
        }

        private static int Nothing(int SelectedParameter)
        {
            return 0;
        }

        private static int Nothing(double Value)
        {
            return 0;
        }
    }

    /// <summary>
    /// Soft-key numbers as the menu handlers receive them: 0 for none, then 1 for the first key.
    /// </summary>
    public enum OneOfTen
    {
        None,
        FirstButton,
        SecondButton
    }
}
