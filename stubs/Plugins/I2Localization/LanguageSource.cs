// Stand-in for I2 Localization: a source of terms, read from a JSON terms file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace I2.Loc
{
    /// <summary>
    /// The languages and terms of one terms file:
    /// <c>{ "Languages": ["English"], "Terms": { "Category/Key": ["English text"] } }</c>.
    /// A term's category is the part of its name before the last '/' ("Default" when it has none).
    /// </summary>
    public class LanguageSource
    {
        private const string DefaultCategory = "Default";

        private readonly List<string> languages;
        private readonly List<TermData> terms;
        private readonly Dictionary<string, TermData> termsByName;

        private LanguageSource(List<string> languages, List<TermData> terms)
        {
            this.languages = languages;
            this.terms = terms;
            termsByName = terms.ToDictionary(t => t.Term, StringComparer.Ordinal);
        }

        public List<TermData> mTerms
        {
            get { return terms; }
        }

        /// <summary>
        /// The categories of the terms, each once, in the order of the terms; only the part before the
        /// first '/' with onlyMainCategory. Added to the given list when there is one.
        /// </summary>
        public List<string> GetCategories(bool onlyMainCategory = false, List<string> categories = null)
        {
            List<string> result = categories ?? new List<string>();
            foreach (TermData data in terms)
            {
                string category = GetCategory(data.Term);
                if (onlyMainCategory)
                {
                    int slash = category.IndexOf('/');
                    category = slash < 0 ? category : category.Substring(0, slash);
                }

                if (!result.Contains(category))
                {
                    result.Add(category);
                }
            }

            return result;
        }

        internal static LanguageSource Parse(string json)
        {
            var languages = new List<string>();
            var terms = new List<TermData>();
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                JsonElement element;
                if (document.RootElement.TryGetProperty("Languages", out element))
                {
                    languages.AddRange(element.EnumerateArray().Select(e => e.GetString()));
                }

                if (document.RootElement.TryGetProperty("Terms", out element))
                {
                    foreach (JsonProperty term in element.EnumerateObject())
                    {
                        var translations = new string[languages.Count];
                        int index = 0;
                        foreach (JsonElement text in term.Value.EnumerateArray().Take(languages.Count))
                        {
                            translations[index++] = text.GetString();
                        }

                        terms.Add(new TermData(term.Name, translations));
                    }
                }
            }

            return new LanguageSource(languages, terms);
        }

        internal static LanguageSource Empty()
        {
            return new LanguageSource(new List<string>(), new List<TermData>());
        }

        /// <summary>
        /// The source's own spelling of the language (matched without case), or null when it lacks it.
        /// </summary>
        internal string FindLanguage(string language)
        {
            return languages.FirstOrDefault(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
        }

        internal string FirstLanguage()
        {
            return languages.FirstOrDefault();
        }

        /// <summary>
        /// The term's translation into the language, or null when the source lacks the term or language.
        /// </summary>
        internal string GetTranslation(string term, string language)
        {
            TermData data;
            int index = languages.IndexOf(language);
            if (term == null || index < 0 || !termsByName.TryGetValue(term, out data))
            {
                return null;
            }

            return data.Languages[index];
        }

        private static string GetCategory(string term)
        {
            int slash = term.LastIndexOf('/');
            return slash < 0 ? DefaultCategory : term.Substring(0, slash);
        }
    }
}
