/*
 * Checks the localization layer in three ways. The generated resource classes must return the
 * strings embedded for their keys. Literals.Instance must resolve a lower-case key and give back
 * text with real line breaks. Lookups for an unknown key, through both the static and the instance
 * form of a Literals class, must return the key itself.
 */
using Selratia.Emeas.Localization.Abstractions;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Xunit;

namespace Enterprise.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void ResourceClassesReadTheirEmbeddedStrings()
        {
            Assert.Equal("not enough privileges", LiteralsResx.NotEnoughPrivileges);
            Assert.Equal("No valid QC Job to send to Talmevia BRINOZO!", CustomerLiteralsResx.TALMEVIA_BRINOZO_ADAPTER_ERROR);
            Assert.Equal("Cannot connect to IoT at all. Disabling DNS or Firewall not improving that fault", EmeasLiteralsResx.CannotConnectToIotAtAll);
            Assert.Equal("AUTO so geschrieben:\"AUTO\"", SpectroLiteralsResx.AUTO);
        }

        [Fact]
        public void LiteralsRetriesTheUpperCasedKeyAndTurnsEscapedNewlinesIntoNewlines()
        {
            // The expected value holds an actual newline character, so the lookup has to turn the
            // stored escape into one.
            Assert.Equal(
                "This ingredient is not approved and will be deleted.\nThis could cause a loss of data such as recipes and simulations. Delete anyway?",
                Literals.Instance.GetLiteral("ingredient_not_approved_delete_question"));
        }

        [Fact]
        public void LiteralsWithoutAnEntryShowTheKey()
        {
            // The Compute Literals is called statically and the Produce one through Instance, and
            // both must fall back to the raw key.
            Assert.Equal("NoSuchKey", Selratia.Compute.Localization.Literals.GetLiteral("NoSuchKey"));
            Assert.Equal("NoSuchKey", Selratia.Produce.Cq.Localization.Literals.Instance.GetLiteral("NoSuchKey"));
        }
    }
}
