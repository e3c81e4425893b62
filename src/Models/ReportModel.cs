/*
 * Holds report values as flat properties. These are nine Output values of mixed types (four
 * strings, a nullable date, a nullable int and three nullable decimals), eight size strings and
 * eight title strings. Each property is backed by a private field, and its setter writes the field
 * only when the new value differs from the stored one. No event is raised and no constructor runs,
 * so every property starts null. Callers may set and read the properties in any order.
 */
using System;

namespace Ixbenix.Models
{
    public class ReportModel
    {
        /// <summary>
        /// Backing field that holds the value of the Output1 property.
        /// </summary>
        private string _Output1;

        public string Output1
        {
            get { return _Output1; }
            set
            {
                // Strings compare here by value and ordinally. Setting "Total" over "total" stores
                // the new text, while setting an equal string leaves the existing reference in
                // place.
                if (_Output1 != value)
                {
                    _Output1 = value;
                }
            }
        }

        /// <summary>
        /// Output9 is declared between Output1 and Output2, which has no effect on how any property
        /// is set or read.
        /// </summary>
        private string _Output9;

        public string Output9
        {
            get { return _Output9; }
            set
            {
                if (_Output9 != value)
                {
                    _Output9 = value;
                }
            }
        }

        private string _Output2;

        public string Output2
        {
            get { return _Output2; }
            set
            {
                if (_Output2 != value)
                {
                    _Output2 = value;
                }
            }
        }

        private string _Output3;

        public string Output3
        {
            get { return _Output3; }
            set
            {
                if (_Output3 != value)
                {
                    _Output3 = value;
                }
            }
        }

        private DateTime? _Output4;

        public DateTime? Output4
        {
            get { return _Output4; }
            set
            {
                // The lifted comparison treats two nulls as equal and null against a date as
                // different, so setting null clears a stored date. Two dates with the same ticks
                // but a different Kind compare equal, so the stored Kind is kept.
                if (_Output4 != value)
                {
                    _Output4 = value;
                }
            }
        }

        private int? _Output5;

        public int? Output5
        {
            get { return _Output5; }
            set
            {
                // For int?, 0 and null differ, so setting 0 over null stores 0.
                if (_Output5 != value)
                {
                    _Output5 = value;
                }
            }
        }

        private decimal? _Output6;

        public decimal? Output6
        {
            get { return _Output6; }
            set
            {
                // Decimal equality ignores scale. If the field holds 12.50m and 12.5m is set, the
                // two compare equal and the write is skipped. The property then still returns
                // 12.50m, which formats as "12.50".
                if (_Output6 != value)
                {
                    _Output6 = value;
                }
            }
        }

        private decimal? _Output7;

        public decimal? Output7
        {
            get { return _Output7; }
            set
            {
                // Output7 keeps the stored scale in the same way as Output6 when an equal value
                // with other trailing zeros is set.
                if (_Output7 != value)
                {
                    _Output7 = value;
                }
            }
        }

        private decimal? _Output8;

        public decimal? Output8
        {
            get { return _Output8; }
            set
            {
                // Output8 behaves the same way: null compared with any decimal counts as a change
                // and is written.
                if (_Output8 != value)
                {
                    _Output8 = value;
                }
            }
        }

        /// <summary>
        /// Each sizeN string uses the same guarded setter. Nothing in the class ties sizeN to
        /// titleN or OutputN by their number.
        /// </summary>
        private string _size1;

        public string size1
        {
            get { return _size1; }
            set
            {
                if (_size1 != value)
                {
                    _size1 = value;
                }
            }
        }

        private string _size2;

        public string size2
        {
            get { return _size2; }
            set
            {
                if (_size2 != value)
                {
                    _size2 = value;
                }
            }
        }

        private string _size3;

        public string size3
        {
            get { return _size3; }
            set
            {
                if (_size3 != value)
                {
                    _size3 = value;
                }
            }
        }

        private string _size4;

        public string size4
        {
            get { return _size4; }
            set
            {
                if (_size4 != value)
                {
                    _size4 = value;
                }
            }
        }
        /// <summary>
        /// The fields for size5 and size6 directly follow the previous setter with no blank line,
        /// with no effect on behaviour.
        /// </summary>
        private string _size5;

        public string size5
        {
            get { return _size5; }
            set
            {
                if (_size5 != value)
                {
                    _size5 = value;
                }
            }
        }
        private string _size6;

        public string size6
        {
            get { return _size6; }
            set
            {
                if (_size6 != value)
                {
                    _size6 = value;
                }
            }
        }

        private string _size7;

        public string size7
        {
            get { return _size7; }
            set
            {
                if (_size7 != value)
                {
                    _size7 = value;
                }
            }
        }

        private string _size8;

        public string size8
        {
            get { return _size8; }
            set
            {
                if (_size8 != value)
                {
                    _size8 = value;
                }
            }
        }

        /// <summary>
        /// Each titleN string starts null, and setting null again is skipped because null equals
        /// null.
        /// </summary>
        private string _title1;

        public string title1
        {
            get { return _title1; }
            set
            {
                if (_title1 != value)
                {
                    _title1 = value;
                }
            }
        }

        private string _title2;

        public string title2
        {
            get { return _title2; }
            set
            {
                if (_title2 != value)
                {
                    _title2 = value;
                }
            }
        }

        private string _title3;

        public string title3
        {
            get { return _title3; }
            set
            {
                if (_title3 != value)
                {
                    _title3 = value;
                }
            }
        }

        private string _title4;

        public string title4
        {
            get { return _title4; }
            set
            {
                if (_title4 != value)
                {
                    _title4 = value;
                }
            }
        }

        private string _title5;

        public string title5
        {
            get { return _title5; }
            set
            {
                if (_title5 != value)
                {
                    _title5 = value;
                }
            }
        }

        private string _title6;

        public string title6
        {
            get { return _title6; }
            set
            {
                if (_title6 != value)
                {
                    _title6 = value;
                }
            }
        }

        private string _title7;

        public string title7
        {
            get { return _title7; }
            set
            {
                if (_title7 != value)
                {
                    _title7 = value;
                }
            }
        }

        /// <summary>
        /// title8 is the last property. A new property would follow the same pattern of a private
        /// field plus a setter that writes only on change.
        /// </summary>
        private string _title8;

        public string title8
        {
            get { return _title8; }
            set
            {
                if (_title8 != value)
                {
                    _title8 = value;
                }
            }
        }

    }
}
