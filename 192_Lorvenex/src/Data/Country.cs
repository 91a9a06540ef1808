/*
 * Defines Country as a fixed name wrapper and Countries as the shared set of predefined instances.
 * Country does not override Equals, so two countries are equal only when they are the same object,
 * and the static fields of Countries are the identities to compare against.
 */
namespace Lorvenex.Data
{
    /// <summary>
    /// A country an instrument can be set to (WiFi regulation).
    /// </summary>
    public sealed class Country
    {
        /// <summary>
        /// The name is stored as given without checks, so a null name yields a Country whose
        /// ToString returns null.
        /// </summary>
        public Country(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Get-only and set only by the constructor, so a Country keeps its name for life and the
        /// shared instances below cannot be altered.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Because ToString returns Name, anything that formats a Country as text shows its name.
        /// </summary>
        public override string ToString() => Name;
    }

    /// <summary>
    /// The countries known to the instruments; each instrument offers its own selection.
    /// </summary>
    public static class Countries
    {
        /// <summary>
        /// Static readonly fields are initialised once, in declaration order, by the time a field
        /// of Countries is first read, and readonly stops any field from later being pointed at
        /// another Country.
        /// </summary>
        public static readonly Country Andorra = new Country("Andorra");
        /// <summary>
        /// The declaration order does not follow the names (Algeria comes after Andorra, Kuwait
        /// after Norway), so a sorted list has to sort on Name explicitly.
        /// </summary>
        public static readonly Country Algeria = new Country("Algeria");
        public static readonly Country Angola = new Country("Angola");
        public static readonly Country Argentinia = new Country("Argentinia");
        public static readonly Country Austria = new Country("Austria");
        public static readonly Country Armenia = new Country("Armenia");
        public static readonly Country Australia = new Country("Australia");
        public static readonly Country Azerbaijan = new Country("Azerbaijan");
        public static readonly Country Belgium = new Country("Belgium");
        public static readonly Country Bahrain = new Country("Bahrain");
        public static readonly Country Belarus = new Country("Belarus");
        public static readonly Country Brasil = new Country("Brasil");
        /// <summary>
        /// Where a name has spaces the field name has underscores, so the text to show or match is
        /// Name, not the field name.
        /// </summary>
        public static readonly Country Brunei_Darussalam = new Country("Brunei Darussalam");
        public static readonly Country Bulgaria = new Country("Bulgaria");
        public static readonly Country Canada = new Country("Canada");
        public static readonly Country Chad = new Country("Chad");
        public static readonly Country China = new Country("China");
        public static readonly Country Colombia = new Country("Colombia");
        public static readonly Country Costa_Rica = new Country("Costa Rica");
        public static readonly Country Croatia = new Country("Croatia");
        public static readonly Country Cyprus = new Country("Cyprus");
        public static readonly Country Czech_Republic = new Country("Czech Republic");
        public static readonly Country Denmark = new Country("Denmark");
        public static readonly Country Estonia = new Country("Estonia");
        public static readonly Country Egypt = new Country("Egypt");
        public static readonly Country El_Salvador = new Country("El Salvador");
        public static readonly Country Ethiopia = new Country("Ethiopia");
        public static readonly Country Finland = new Country("Finland");
        public static readonly Country Fiji = new Country("Fiji");
        public static readonly Country France = new Country("France");
        public static readonly Country Georgia = new Country("Georgia");
        public static readonly Country Ghana = new Country("Ghana");
        public static readonly Country Germany = new Country("Germany");
        public static readonly Country Greece = new Country("Greece");
        public static readonly Country Guatemala = new Country("Guatemala");
        public static readonly Country Guernsey = new Country("Guernsey");
        public static readonly Country Honduras = new Country("Honduras");
        public static readonly Country Hong_Kong = new Country("Hong Kong");
        public static readonly Country Hungary = new Country("Hungary");
        public static readonly Country Ireland = new Country("Ireland");
        public static readonly Country Iceland = new Country("Iceland");
        public static readonly Country India = new Country("India");
        public static readonly Country Italy = new Country("Italy");
        public static readonly Country Indonesia = new Country("Indonesia");
        public static readonly Country Israel = new Country("Israel");
        public static readonly Country Japan = new Country("Japan");
        public static readonly Country Jordan = new Country("Jordan");
        public static readonly Country Latvia = new Country("Latvia");
        public static readonly Country Luxembourg = new Country("Luxembourg");
        public static readonly Country Netherlands = new Country("Netherlands");
        public static readonly Country Norway = new Country("Norway");
        public static readonly Country Kuwait = new Country("Kuwait");
        public static readonly Country Lebanon = new Country("Lebanon");
        public static readonly Country Libya = new Country("Libya");
        public static readonly Country Liechtenstein = new Country("Liechtenstein");
        public static readonly Country Lithuania = new Country("Lithuania");
        public static readonly Country Malta = new Country("Malta");
        public static readonly Country Mexico = new Country("Mexico");
        public static readonly Country Moldova = new Country("Moldova");
        public static readonly Country Montenegro = new Country("Montenegro");
        public static readonly Country Morocco = new Country("Morocco");
        public static readonly Country New_Caledonia = new Country("New Caledonia");
        public static readonly Country New_Zealand = new Country("New Zealand");
        public static readonly Country Nicaragua = new Country("Nicaragua");
        public static readonly Country Nigeria = new Country("Nigeria");
        public static readonly Country Oman = new Country("Oman");
        public static readonly Country Poland = new Country("Poland");
        public static readonly Country Panama = new Country("Panama");
        public static readonly Country Papua_New_Guinea = new Country("Papua New Guinea");
        public static readonly Country Portugal = new Country("Portugal");
        public static readonly Country Philippines = new Country("Philippines");
        public static readonly Country San_Marino = new Country("San Marino");
        public static readonly Country Qatar = new Country("Qatar");
        public static readonly Country Reunion = new Country("Reunion");
        public static readonly Country Romania = new Country("Romania");
        public static readonly Country Russia = new Country("Russia");
        public static readonly Country Spain = new Country("Spain");
        public static readonly Country Saudi_Arabia = new Country("Saudi Arabia");
        public static readonly Country Serbia = new Country("Serbia");
        public static readonly Country Seychelles = new Country("Seychelles");
        public static readonly Country Singapore = new Country("Singapore");
        public static readonly Country Slovenia = new Country("Slovenia");
        public static readonly Country South_Africa = new Country("South Africa");
        public static readonly Country South_Korea = new Country("South Korea");
        public static readonly Country Sweden = new Country("Sweden");
        public static readonly Country Sri_Lanka = new Country("Sri Lanka");
        public static readonly Country Switzerland = new Country("Switzerland");
        public static readonly Country Syria = new Country("Syria");
        public static readonly Country Tahiti = new Country("Tahiti");
        public static readonly Country Taiwan = new Country("Taiwan");
        public static readonly Country Thailand = new Country("Thailand");
        public static readonly Country Trinidad_and_Tobago = new Country("Trinidad and Tobago");
        public static readonly Country Turkey = new Country("Turkey");
        public static readonly Country Turkmenistan = new Country("Turkmenistan");
        public static readonly Country United_Kingdom = new Country("United Kingdom");
        public static readonly Country Ukraine = new Country("Ukraine");
        public static readonly Country Uruguay = new Country("Uruguay");
        public static readonly Country United_States = new Country("United States");
        public static readonly Country Vanuatu = new Country("Vanuatu");
        public static readonly Country Viet_Nam = new Country("Viet Nam");
        /// <summary>
        /// None is an ordinary Country whose Name is the text None, not null; testing for it needs
        /// a reference compare with Countries.None, since a separately built Country with the same
        /// name is another object and does not equal it.
        /// </summary>
        public static readonly Country None = new Country("None");
    }
}
