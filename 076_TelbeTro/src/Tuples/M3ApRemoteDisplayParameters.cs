/*
 * Encodes remote display commands. The abstract base writes a common header, and each subclass
 * appends its text entries after it. The header holds the battery position only when Battery is
 * set, and the navigation position and five button labels only when Navigation is set, so its
 * length varies. Both subclasses pass their collection's Count as numStrings, so the header's
 * string count matches the entries that follow.
 */
using TelbeTro.Services;
using System.Collections.Generic;
using System.Linq;

namespace TelbeTro.Tuples;

public abstract class AbstractM3ApRemoteDisplayParameters(
	bool clearLcd,
	bool backlight,
	bool battery,
	int batRow,
	int batCol,
	M3ApButtonType exitButton,
	bool navigation,
	int navRow,
	int navCol,
	string okButtonLabel,
	string upButtonLabel,
	string leftButtonLabel,
	string downButtonLabel,
	string rightButtonLabel,
	int numStrings)
{
	public bool ClearLcd { get; } = clearLcd;
	public bool Backlight { get; } = backlight;
	public bool Battery { get; } = battery;
	public int BatRow { get; } = batRow;
	public int BatCol { get; } = batCol;
	public M3ApButtonType ExitButton { get; } = exitButton;
	public bool Navigation { get; } = navigation;
	public int NavRow { get; } = navRow;
	public int NavCol { get; } = navCol;
	public string OkButtonLabel { get; } = okButtonLabel;
	public string UpButtonLabel { get; } = upButtonLabel;
	public string LeftButtonLabel { get; } = leftButtonLabel;
	public string DownButtonLabel { get; } = downButtonLabel;
	public string RightButtonLabel { get; } = rightButtonLabel;
	/// <summary>
	/// Written as four hex digits at the end of the header.
	/// </summary>
	public int NumStrings { get; } = numStrings;

	/// <summary>
	/// Example: ClearLcd true, Backlight and Battery false, exit button Id 1, Navigation false and
	/// NumStrings 2 yield "100000100002".
	/// </summary>
	public override string ToString()
	{
		var queue = new Queue<string>(20); // Size a sensible number to not have to grow
		queue.Enqueue(M3ApCommandParser.FromBool(ClearLcd));
		queue.Enqueue(M3ApCommandParser.FromBool(Backlight));
		queue.Enqueue(M3ApCommandParser.FromBool(Battery));
		// Row and column are skipped entirely when Battery is false, so a decoder must read the
		// flag before knowing whether eight more characters follow.
		if (Battery)
		{
			queue.Enqueue(M3ApCommandParser.FromInteger(BatRow));
			queue.Enqueue(M3ApCommandParser.FromInteger(BatCol));
		}

		queue.Enqueue(M3ApCommandParser.FromInteger(ExitButton.Id));
		queue.Enqueue(M3ApCommandParser.FromBool(Navigation));
		// The button labels use FromString, so an empty label writes nothing and a label over 255
		// characters throws.
		if (Navigation)
		{
			queue.Enqueue(M3ApCommandParser.FromInteger(NavRow));
			queue.Enqueue(M3ApCommandParser.FromInteger(NavCol));
			queue.Enqueue(M3ApCommandParser.FromString(OkButtonLabel));
			queue.Enqueue(M3ApCommandParser.FromString(UpButtonLabel));
			queue.Enqueue(M3ApCommandParser.FromString(LeftButtonLabel));
			queue.Enqueue(M3ApCommandParser.FromString(DownButtonLabel));
			queue.Enqueue(M3ApCommandParser.FromString(RightButtonLabel));
		}

		queue.Enqueue(M3ApCommandParser.FromInteger(NumStrings));

		return string.Concat(queue);
	}
}

public class M3ApMsezRemoteDisplayParameters(
	bool clearLcd,
	bool backlight,
	bool battery,
	int batRow,
	int batCol,
	M3ApButtonType exitButton,
	bool navigation,
	int navRow,
	int navCol,
	string okButtonLabel,
	string upButtonLabel,
	string leftButtonLabel,
	string downButtonLabel,
	string rightButtonLabel,
	IReadOnlyCollection<M3ApMsezTextParameter> textParameters) : AbstractM3ApRemoteDisplayParameters(
		clearLcd,
		backlight,
		battery,
		batRow, batCol,
		exitButton,
		navigation,
		navRow,
		navCol,
		okButtonLabel,
		upButtonLabel,
		leftButtonLabel,
		downButtonLabel,
		rightButtonLabel,
		textParameters.Count)
{
	public IReadOnlyCollection<M3ApMsezTextParameter> TextParameters { get; } = textParameters;

	/// <summary>
	/// Appends each M3ApMsezTextParameter encoding after the header, in collection order.
	/// </summary>
	public override string ToString()
	{
		var queue = new Queue<string>(1 + TextParameters.Count);
		queue.Enqueue(base.ToString());
		foreach (var textParameter in TextParameters)
		{
			queue.Enqueue(textParameter.ToString());
		}

		return string.Concat(queue);
	}
}

/// <summary>
/// Color variant: header followed by each text entry in collection order.
/// </summary>
public class M3ApCfezRemoteDisplayParameters(
	bool clearLcd,
	bool backlight,
	bool battery,
	int batRow,
	int batCol,
	M3ApButtonType exitButton,
	bool navigation,
	int navRow,
	int navCol,
	string okButtonLabel,
	string upButtonLabel,
	string leftButtonLabel,
	string downButtonLabel,
	string rightButtonLabel,
	IReadOnlyCollection<M3ApCfezTextParameter> textParameters) : AbstractM3ApRemoteDisplayParameters(
		clearLcd,
		backlight,
		battery,
		batRow, batCol,
		exitButton,
		navigation,
		navRow,
		navCol,
		okButtonLabel,
		upButtonLabel,
		leftButtonLabel,
		downButtonLabel,
		rightButtonLabel,
		textParameters.Count)
{
	public IReadOnlyCollection<M3ApCfezTextParameter> TextParameters { get; } = textParameters;

	/// <summary>
	/// Same layout as the Msez variant, built with LINQ instead of a queue.
	/// </summary>
	public override string ToString() => base.ToString() + string.Concat(TextParameters.Select(textParameter => textParameter.ToString()));
}
