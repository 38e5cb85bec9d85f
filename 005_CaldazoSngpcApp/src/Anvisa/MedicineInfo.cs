/*
 * Carries one medicine's registry and stock details in serializable form and compares two entries.
 * IsSimilar requires an equal manufacture group, registry digits and length, while IsSimilarSimple
 * ignores length.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    using System;
    
    [Serializable]
    public class MedicineInfo
    {
        public string Chemistry { get; set; }
        
        public long Sequence { get; set; }
        
        public string Name { get; set; }
        
        public string Manufacturer { get; set; }
        
        public int ProductClass { get; set; }
        
        public string RegisterMs { get; set; }
        
        public string ManufactureGroup { get; set; }
        
        public int Length { get; set; }
        
        public int MeasureUnit { get; set; }
        
        public string TherapeuticClass { get; set; }
        
        public MedicineInfo()
        {
        }
        
        public bool IsSimilar(MedicineInfo medInfo)
        {
            // Groups compare trimmed and case-insensitively, and registries by their digits only,
            // so '1.0234-5' equals '102345'. A null ManufactureGroup or RegisterMs on either side
            // throws at Trim.
            if (string.Compare(medInfo.ManufactureGroup.Trim(), this.ManufactureGroup.Trim(), ignoreCase: true) == 0 && string.Compare(this.ToNumbers(medInfo.RegisterMs.Trim()), this.ToNumbers(this.RegisterMs.Trim()), ignoreCase: true) == 0 && medInfo.Length == this.Length)
            {
                return true;
            }

            return false;
        }
        
        public bool IsSimilarSimple(MedicineInfo medInfo)
        {
            // Same test without Length, using an ordinal case-insensitive comparison instead of
            // the culture-aware ignoreCase overload above.
            if (string.Compare(medInfo.ManufactureGroup.Trim(), this.ManufactureGroup.Trim(), StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(this.ToNumbers(medInfo.RegisterMs.Trim()), this.ToNumbers(this.RegisterMs.Trim()), StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }
        
        private string ToNumbers(string input)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string text = input;
            for (int i = 0; (i < text.Length); i++)
            {
                char c = text[i];
                // Char.IsNumber also accepts Unicode numeric characters beyond 0-9, and those are
                // kept too.
                if (Char.IsNumber(c))
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
