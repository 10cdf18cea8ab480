// Stand-in for I2 Localization: a term and its translation in each language of its source.
namespace I2.Loc
{
    /// <summary>
    /// A term ("Category/Key") and its translations, one for each language of its source, in the
    /// source's order (null where the term has none).
    /// </summary>
    public class TermData
    {
        public TermData(string term, string[] languages)
        {
            Term = term;
            Languages = languages;
        }

        public string Term { get; private set; }

        public string[] Languages { get; private set; }
    }
}
