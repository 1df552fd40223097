// Stand-in for the maker's framework (PengeSoft.EntEx), which can't be had: rebuilt from what the
// project's files call. A tokenizer of fee formulas such as "人工费*费率+10".
using System;
using System.Text;

namespace PengeSoft.EntEx
{
    public enum WordType
    {
        /// <summary>End of the text.</summary>
        Nul,
        Number,
        /// <summary>A name: letters (CJK included), digits after the first, underscores.</summary>
        Ident,
        Semicolon,
        /// <summary>Any other character: an operator or bracket.</summary>
        Symbol
    }

    public class Parser
    {
        private string _Buf = "";
        private int _Pos;
        private string _Word = "";

        /// <summary>The text to read; setting it starts over.</summary>
        public string Buf
        {
            set
            {
                _Buf = value ?? "";
                _Pos = 0;
                _Word = "";
            }
        }

        /// <summary>The text of the current token.</summary>
        public string AsString
        {
            get { return _Word; }
        }

        private static bool IsIdentStart(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        /// <summary>Moves to the next token and returns its kind.</summary>
        public WordType GetWord()
        {
            while (_Pos < _Buf.Length && char.IsWhiteSpace(_Buf[_Pos])) _Pos++;
            if (_Pos >= _Buf.Length)
            {
                _Word = "";
                return WordType.Nul;
            }
            int start = _Pos;
            char c = _Buf[_Pos];
            WordType res;
            if (char.IsDigit(c) || (c == '.' && _Pos + 1 < _Buf.Length && char.IsDigit(_Buf[_Pos + 1])))
            {
                while (_Pos < _Buf.Length && (char.IsDigit(_Buf[_Pos]) || _Buf[_Pos] == '.')) _Pos++;
                res = WordType.Number;
            }
            else if (IsIdentStart(c))
            {
                while (_Pos < _Buf.Length && (IsIdentStart(_Buf[_Pos]) || char.IsDigit(_Buf[_Pos]))) _Pos++;
                res = WordType.Ident;
            }
            else
            {
                _Pos++;
                res = c == ';' ? WordType.Semicolon : WordType.Symbol;
            }
            _Word = _Buf.Substring(start, _Pos - start);
            return res;
        }
    }
}
