/*
 * A text and an optional tag shown as one autocomplete entry; equality and hashing use Text only,
 * so items whose Tags differ still compare equal.
 */
using System;

namespace TalnoZa
{
    public class HyperTextItem
    {
        private object mobjTag;
        private string mstrText = String.Empty;

        public HyperTextItem() { }

        public HyperTextItem(string text)
        {
            mstrText = text;
        }

        public HyperTextItem(string text, object tag)
        {
            mstrText = text;
            mobjTag = tag;
        }

        public string Text
        {
            get { return mstrText; }
            set { mstrText = value; }
        }

        public object Tag
        {
            get { return mobjTag; }
            set { mobjTag = value; }
        }

        public override bool Equals(object obj)
        {
            HyperTextItem other;
            // A null argument or another type yields false.
            other = obj as HyperTextItem;
            if (other == null) return false;
            return other.mstrText == this.mstrText;
        }

        public override int GetHashCode()
        {
            // A null Text hashes to 0, which matches Equals treating two null Texts as equal.
            return mstrText == null ? 0 : mstrText.GetHashCode();
        }
    }
}
