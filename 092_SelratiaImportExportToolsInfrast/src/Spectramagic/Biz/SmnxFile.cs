/*
 * Groups the sections of one file; each section is readonly and created with the object, so code
 * fills them in place and none is ever null.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxFile
{
    public readonly SmnxFrame Frame = new SmnxFrame();
    public readonly SmnxDocument Document = new SmnxDocument();
    public readonly SmnxSettings Settings = new SmnxSettings();
    public readonly SmnxTolerance Tolerance = new SmnxTolerance();
    public readonly SmnxListSection SmnxListSection = new SmnxListSection();
    public readonly SmnxListManager ListManager = new SmnxListManager();
}
