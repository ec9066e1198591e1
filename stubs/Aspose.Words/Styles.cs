// Stand-in for Aspose.Words styles and formats: paragraph styles, their font and paragraph format.
// A paragraph's own format falls back to its style's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Words
{
    public enum StyleType { Paragraph }
    public enum ParagraphAlignment { Left, Center, Right }
    public enum OutlineLevel { Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, BodyText }

    public class Style
    {
        internal Style(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Font Font { get; private set; } = new Font();

        public ParagraphFormat ParagraphFormat { get; private set; } = new ParagraphFormat();

        internal Style Copy()
        {
            return new Style(Name) { Font = (Font)Font.MemberwiseCopy(), ParagraphFormat = (ParagraphFormat)ParagraphFormat.MemberwiseCopy() };
        }
    }

    /// <summary>
    /// The styles of a document by name; "Normal" is always there.
    /// </summary>
    public class StyleCollection
    {
        internal readonly List<Style> List = new List<Style> { new Style("Normal") };

        public Style this[string name] => List.FirstOrDefault(s => s.Name == name);

        public Style Add(StyleType type, string name)
        {
            if (this[name] != null)
                throw new ArgumentException("A style named '" + name + "' already exists.");
            Style style = new Style(name);
            List.Add(style);
            return style;
        }

        /// <summary>
        /// The style of this name here, or a copy of the given one added.
        /// </summary>
        internal Style Import(Style style)
        {
            Style own = this[style.Name];
            if (own == null)
                List.Add(own = style.Copy());
            return own;
        }
    }

    /// <summary>
    /// Character format; unset values come from the style.
    /// </summary>
    public class Font : Copyable
    {
        internal double? SizeValue;
        internal string NameValue;
        internal bool? BoldValue;

        public double Size
        {
            get { return SizeValue ?? 12; }
            set { SizeValue = value; }
        }

        public string Name
        {
            get { return NameValue ?? "Times New Roman"; }
            set { NameValue = value; }
        }

        public bool Bold
        {
            get { return BoldValue ?? false; }
            set { BoldValue = value; }
        }
    }

    /// <summary>
    /// Paragraph format; unset values come from Style.
    /// </summary>
    public class ParagraphFormat : Copyable
    {
        internal ParagraphAlignment? AlignmentValue;
        internal double? SpaceAfterValue;
        internal bool? KeepWithNextValue;
        internal OutlineLevel? OutlineLevelValue;

        public Style Style { get; set; }

        public ParagraphAlignment Alignment
        {
            get { return AlignmentValue ?? Style?.ParagraphFormat.Alignment ?? ParagraphAlignment.Left; }
            set { AlignmentValue = value; }
        }

        public double SpaceAfter
        {
            get { return SpaceAfterValue ?? Style?.ParagraphFormat.SpaceAfter ?? 0; }
            set { SpaceAfterValue = value; }
        }

        public bool KeepWithNext
        {
            get { return KeepWithNextValue ?? Style?.ParagraphFormat.KeepWithNext ?? false; }
            set { KeepWithNextValue = value; }
        }

        public OutlineLevel OutlineLevel
        {
            get { return OutlineLevelValue ?? Style?.ParagraphFormat.OutlineLevel ?? OutlineLevel.BodyText; }
            set { OutlineLevelValue = value; }
        }
    }
}
