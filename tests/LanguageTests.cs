using System.Linq;
using System.Reflection;
using Xunit;

namespace IPortView.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void SavedLanguageIsTheOneANewLocalizerStartsWith()
        {
            Localizer localizer = new Localizer();
            // English last, so the saved choice is the default again afterwards.
            foreach (Language language in localizer.GetLanguages().Reverse())
            {
                localizer.setCurrentLanguage(language);
                Localizer started = new Localizer();
                Assert.Equal(language.GetName(), started.getCurrentLanguage().GetName());
                Assert.Equal(language.GetText(Language.TEXT_MENU_EXIT), started.Translate(Language.TEXT_MENU_EXIT));
            }
        }

        [Fact]
        public void UnknownKeyNamesTheLanguageAndTheKey()
        {
            Assert.Equal("Swedish does not contain nosuchkey", new Swedish().GetText("nosuchkey"));
        }

        [Fact]
        public void EveryKeyHasATextInEveryLanguage()
        {
            string[] keys = typeof(Language).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.Name.StartsWith("TEXT_"))
                .Select(field => (string)field.GetValue(null)).ToArray();
            Assert.NotEmpty(keys);
            foreach (Language language in new Localizer().GetLanguages())
                foreach (string key in keys)
                    Assert.DoesNotContain("does not contain", language.GetText(key));
        }
    }
}
