/*
 * Immutable pair of resolved label and display text for one property.
 */
namespace Selratia.CustomProperties.Abstractions.PublishedLanguage
{
	public record CustomPropertyReadOnlyModel(
		string DisplayLabel,
		string DisplayValue
	);
}
