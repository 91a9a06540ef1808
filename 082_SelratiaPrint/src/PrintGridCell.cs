/*
 * Pairs a cell's text with the attributes used to measure and draw it; both are set once by the
 * constructor.
 */
namespace Selratia.Print;

public class PrintGridCell {
	private string text;
	private PrintGridAttributes attributes;

	public PrintGridCell(string text, PrintGridAttributes attributes) {
		this.text = text;
		this.attributes = attributes;
	}

        public string GetText() {
            return this.text;
        }
        
        public PrintGridAttributes GetAttributes() {
            return this.attributes;
        }
}
