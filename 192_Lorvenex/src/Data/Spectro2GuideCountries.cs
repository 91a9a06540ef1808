/*
 * Exposes a fixed set of Country values as static properties, each forwarding to the member of the
 * same name on Lorvenex.Data.Countries, and offers them together through the Countries property.
 * That list is built on its first read by EnumOperations.GetEnumItems, given this class and
 * Country as type arguments. It is then kept in a static field, so later reads reuse the same
 * list. No call has to come first: any property can be read at any time.
 */
using System.Collections.Generic;
using System.Linq;
using Lorvenex.Internal;

namespace Lorvenex.Data
{
    /// <summary>
    /// Sealed, and every member is static, so an instance of this class carries no state of its
    /// own.
    /// </summary>
    public sealed class Spectro2GuideCountries
    {
        /// <summary>
        /// Cache for the Countries property. It is null until the first read and afterwards holds
        /// the materialized list that every later read returns.
        /// </summary>
        private static IEnumerable<Country> countries;

        /// <summary>
        /// Each getter in this run reads Lorvenex.Data.Countries on every access and stores nothing
        /// here. The value seen is therefore exactly what that member returns at the time of the
        /// read.
        /// </summary>
        public static Country Andorra { get { return Lorvenex.Data.Countries.Andorra; } }
        public static Country Algeria { get { return Lorvenex.Data.Countries.Algeria; } }
        public static Country Angola { get { return Lorvenex.Data.Countries.Angola; } }
        /// <summary>
        /// The property name and the member it reads are spelled identically. Changing one side
        /// without the other stops the file from compiling, because the getter refers to the member
        /// by that name.
        /// </summary>
        public static Country Argentinia { get { return Lorvenex.Data.Countries.Argentinia; } }
        public static Country Austria { get { return Lorvenex.Data.Countries.Austria; } }
        public static Country Armenia { get { return Lorvenex.Data.Countries.Armenia; } }
        public static Country Australia { get { return Lorvenex.Data.Countries.Australia; } }
        public static Country Azerbaijan { get { return Lorvenex.Data.Countries.Azerbaijan; } }
        public static Country Belgium { get { return Lorvenex.Data.Countries.Belgium; } }
        public static Country Bahrain { get { return Lorvenex.Data.Countries.Bahrain; } }
        public static Country Belarus { get { return Lorvenex.Data.Countries.Belarus; } }
        public static Country Brasil { get { return Lorvenex.Data.Countries.Brasil; } }
        /// <summary>
        /// Multi-word names join their words with underscores. The same form is used for the member
        /// read on Lorvenex.Data.Countries.
        /// </summary>
        public static Country Brunei_Darussalam { get { return Lorvenex.Data.Countries.Brunei_Darussalam; } }
        public static Country Bulgaria { get { return Lorvenex.Data.Countries.Bulgaria; } }
        public static Country Canada { get { return Lorvenex.Data.Countries.Canada; } }
        public static Country Chad { get { return Lorvenex.Data.Countries.Chad; } }
        public static Country China { get { return Lorvenex.Data.Countries.China; } }
        public static Country Colombia { get { return Lorvenex.Data.Countries.Colombia; } }
        public static Country Costa_Rica { get { return Lorvenex.Data.Countries.Costa_Rica; } }
        public static Country Croatia { get { return Lorvenex.Data.Countries.Croatia; } }
        public static Country Cyprus { get { return Lorvenex.Data.Countries.Cyprus; } }
        public static Country Czech_Republic { get { return Lorvenex.Data.Countries.Czech_Republic; } }
        public static Country Denmark { get { return Lorvenex.Data.Countries.Denmark; } }
        public static Country Estonia { get { return Lorvenex.Data.Countries.Estonia; } }
        public static Country Egypt { get { return Lorvenex.Data.Countries.Egypt; } }
        public static Country El_Salvador { get { return Lorvenex.Data.Countries.El_Salvador; } }
        public static Country Ethiopia { get { return Lorvenex.Data.Countries.Ethiopia; } }
        public static Country Finland { get { return Lorvenex.Data.Countries.Finland; } }
        public static Country Fiji { get { return Lorvenex.Data.Countries.Fiji; } }
        public static Country France { get { return Lorvenex.Data.Countries.France; } }
        public static Country Georgia { get { return Lorvenex.Data.Countries.Georgia; } }
        public static Country Ghana { get { return Lorvenex.Data.Countries.Ghana; } }
        public static Country Germany { get { return Lorvenex.Data.Countries.Germany; } }
        public static Country Greece { get { return Lorvenex.Data.Countries.Greece; } }
        public static Country Guatemala { get { return Lorvenex.Data.Countries.Guatemala; } }
        public static Country Guernsey { get { return Lorvenex.Data.Countries.Guernsey; } }
        public static Country Honduras { get { return Lorvenex.Data.Countries.Honduras; } }
        public static Country Hong_Kong { get { return Lorvenex.Data.Countries.Hong_Kong; } }
        public static Country Hungary { get { return Lorvenex.Data.Countries.Hungary; } }
        public static Country Ireland { get { return Lorvenex.Data.Countries.Ireland; } }
        public static Country Iceland { get { return Lorvenex.Data.Countries.Iceland; } }
        public static Country India { get { return Lorvenex.Data.Countries.India; } }
        public static Country Italy { get { return Lorvenex.Data.Countries.Italy; } }
        public static Country Indonesia { get { return Lorvenex.Data.Countries.Indonesia; } }
        public static Country Israel { get { return Lorvenex.Data.Countries.Israel; } }
        public static Country Japan { get { return Lorvenex.Data.Countries.Japan; } }
        public static Country Jordan { get { return Lorvenex.Data.Countries.Jordan; } }
        public static Country Latvia { get { return Lorvenex.Data.Countries.Latvia; } }
        public static Country Luxembourg { get { return Lorvenex.Data.Countries.Luxembourg; } }
        /// <summary>
        /// The properties are not in strict alphabetical order. Nothing in this class depends on
        /// their order; any order in the Countries list comes from EnumOperations.GetEnumItems.
        /// </summary>
        public static Country Netherlands { get { return Lorvenex.Data.Countries.Netherlands; } }
        public static Country Norway { get { return Lorvenex.Data.Countries.Norway; } }
        public static Country Kuwait { get { return Lorvenex.Data.Countries.Kuwait; } }
        public static Country Lebanon { get { return Lorvenex.Data.Countries.Lebanon; } }
        public static Country Libya { get { return Lorvenex.Data.Countries.Libya; } }
        public static Country Liechtenstein { get { return Lorvenex.Data.Countries.Liechtenstein; } }
        public static Country Lithuania { get { return Lorvenex.Data.Countries.Lithuania; } }
        public static Country Malta { get { return Lorvenex.Data.Countries.Malta; } }
        public static Country Mexico { get { return Lorvenex.Data.Countries.Mexico; } }
        public static Country Moldova { get { return Lorvenex.Data.Countries.Moldova; } }
        public static Country Montenegro { get { return Lorvenex.Data.Countries.Montenegro; } }
        public static Country Morocco { get { return Lorvenex.Data.Countries.Morocco; } }
        public static Country New_Caledonia { get { return Lorvenex.Data.Countries.New_Caledonia; } }
        public static Country New_Zealand { get { return Lorvenex.Data.Countries.New_Zealand; } }
        public static Country Nicaragua { get { return Lorvenex.Data.Countries.Nicaragua; } }
        public static Country Nigeria { get { return Lorvenex.Data.Countries.Nigeria; } }
        public static Country Oman { get { return Lorvenex.Data.Countries.Oman; } }
        public static Country Poland { get { return Lorvenex.Data.Countries.Poland; } }
        public static Country Panama { get { return Lorvenex.Data.Countries.Panama; } }
        public static Country Papua_New_Guinea { get { return Lorvenex.Data.Countries.Papua_New_Guinea; } }
        public static Country Portugal { get { return Lorvenex.Data.Countries.Portugal; } }
        public static Country Philippines { get { return Lorvenex.Data.Countries.Philippines; } }
        public static Country San_Marino { get { return Lorvenex.Data.Countries.San_Marino; } }
        public static Country Qatar { get { return Lorvenex.Data.Countries.Qatar; } }
        public static Country Reunion { get { return Lorvenex.Data.Countries.Reunion; } }
        public static Country Romania { get { return Lorvenex.Data.Countries.Romania; } }
        public static Country Russia { get { return Lorvenex.Data.Countries.Russia; } }
        public static Country Spain { get { return Lorvenex.Data.Countries.Spain; } }
        public static Country Saudi_Arabia { get { return Lorvenex.Data.Countries.Saudi_Arabia; } }
        public static Country Serbia { get { return Lorvenex.Data.Countries.Serbia; } }
        public static Country Seychelles { get { return Lorvenex.Data.Countries.Seychelles; } }
        public static Country Singapore { get { return Lorvenex.Data.Countries.Singapore; } }
        public static Country Slovenia { get { return Lorvenex.Data.Countries.Slovenia; } }
        public static Country South_Africa { get { return Lorvenex.Data.Countries.South_Africa; } }
        public static Country South_Korea { get { return Lorvenex.Data.Countries.South_Korea; } }
        public static Country Sweden { get { return Lorvenex.Data.Countries.Sweden; } }
        public static Country Sri_Lanka { get { return Lorvenex.Data.Countries.Sri_Lanka; } }
        public static Country Switzerland { get { return Lorvenex.Data.Countries.Switzerland; } }
        public static Country Syria { get { return Lorvenex.Data.Countries.Syria; } }
        public static Country Tahiti { get { return Lorvenex.Data.Countries.Tahiti; } }
        public static Country Taiwan { get { return Lorvenex.Data.Countries.Taiwan; } }
        public static Country Thailand { get { return Lorvenex.Data.Countries.Thailand; } }
        public static Country Trinidad_and_Tobago { get { return Lorvenex.Data.Countries.Trinidad_and_Tobago; } }
        public static Country Turkey { get { return Lorvenex.Data.Countries.Turkey; } }
        public static Country Turkmenistan { get { return Lorvenex.Data.Countries.Turkmenistan; } }
        public static Country United_Kingdom { get { return Lorvenex.Data.Countries.United_Kingdom; } }
        public static Country Ukraine { get { return Lorvenex.Data.Countries.Ukraine; } }
        public static Country Uruguay { get { return Lorvenex.Data.Countries.Uruguay; } }
        public static Country United_States { get { return Lorvenex.Data.Countries.United_States; } }
        public static Country Vanuatu { get { return Lorvenex.Data.Countries.Vanuatu; } }
        public static Country Viet_Nam { get { return Lorvenex.Data.Countries.Viet_Nam; } }
        /// <summary>
        /// None is read the same way as every named country, so it is a Country value in its own
        /// right. It can be passed or compared wherever a Country is expected.
        /// </summary>
        public static Country None { get { return Lorvenex.Data.Countries.None; } }

        /// <summary>
        /// Returns the Country values that EnumOperations.GetEnumItems collects for this class,
        /// cached after the first read.
        /// </summary>
        public static IEnumerable<Country> Countries
        {
            get
            {
                // Lazy initialization: the first read builds the list and later reads skip this
                // branch. ToList enumerates the sequence from GetEnumItems once here, so that
                // sequence is not evaluated again on later reads of Countries.
                if(countries == null)
                    countries = EnumOperations.GetEnumItems<Spectro2GuideCountries, Country>().ToList();

                // The same list object goes to every caller, typed as IEnumerable<Country>.
                return countries;
            }
        }
    }
}
