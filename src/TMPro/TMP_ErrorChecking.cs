/*
 * Defines two TextMesh Pro input validators, each called once for every typed character. Each one
 * edits the text and caret position itself through the ref parameters, returns the character it
 * accepted, and returns the null character for anything that is not a digit, leaving text and pos
 * unchanged.
 */
using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Custom Input Validator for entering digits only.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {   
        // Custom text input validation function.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // A digit is appended at the end of the text whatever pos was, and the caret moves one
            // place forward.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;

                return ch;
            }
            
            return (char)0;
        }
    }


    /// <summary>
    /// Custom Input Validator for checking Telephone Numbers.
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {

            Debug.Log("Trying to validate...");
                        
            // Digits are placed by the current text length, which lays out the form "(123)
            // 456-7890".
            if (ch >= '0' && ch <= '9')
            {
                int length = text.Length;

                // The loop runs i from 0 to length, and only the case where i equals length
                // changes the text; pos is set on every pass, so the last case reached decides the
                // caret position.
                for (int i = 0; i < length + 1; i++)
                {
                    switch (i)
                    {
                        // An empty text becomes "(" plus the digit, with the caret at 2.
                        case 0:
                        if (i == length)
                            text = "(" + ch;

                            pos = 2;
                        break;

                        case 1:
                        if (i == length)
                            text += ch;

                            pos = 2;
                        break;

                        case 2:
                        if (i == length)
                            text += ch;

                            pos = 3;
                        break;

                        case 3:
                        // With "(12" the length is 3, so "3) " is appended to give "(123) " and
                        // the caret moves to 6.
                        if (i == length)
                            text += ch + ") ";

                            pos = 6;
                        break;

                        case 4:
                        // Cases 4, 5 and 9 add a missing separator before the digit when the text
                        // has only part of it.
                        if (i == length)
                            text += ") " + ch;

                            pos = 7;
                        break;

                        case 5:
                        if (i == length)
                            text += " " + ch;

                            pos = 7;
                        break;

                        case 6:
                        if (i == length)
                            text += ch;

                            pos = 7;
                        break;

                        case 7:
                        if (i == length)
                            text += ch;

                            pos = 8;
                        break;

                        case 8:
                            // After "(123) 45" the length is 8, so "6-" is appended and the caret
                            // moves to 10.
                            if (i == length)
                                text += ch + "-";

                            pos = 10;
                            break;

                        case 9:
                            if (i == length)
                                text += "-" + ch;

                            pos = 11;
                            break;

                        case 10:
                            if (i == length)
                                text += ch;

                            pos = 11;
                            break;

                        case 11:
                            if (i == length)
                                text += ch;

                            pos = 12;
                            break;

                        case 12:
                            if (i == length)
                                text += ch;

                            pos = 13;
                            break;

                        // At 14 characters or more no case matches the length, so the text stays
                        // as it is while ch is still returned.
                        case 13:
                            if (i == length)
                                text += ch;

                            pos = 14;
                            break;
                    }
                }
                    

                return ch;
            }

            return (char)0;
        }

    }
}
