// Stand-in for the b-PAC SDK of Brother label printers (a COM library that no package registry
// serves). The printer is a device: these are only the types and members the program calls, so
// that it builds; the Document that b-PAC registers on a Windows machine is what prints.
namespace bpac
{
    public enum PrintOptionConstants
    {
        bpoDefault = 0,
    }

    /// <summary>
    /// A label template opened for printing.
    /// </summary>
    public interface Document
    {
        IPrinter Printer { get; }
        bool Open(string filePath);
        bool SetPrinter(string printerName, bool fitPage);
        IObject GetObject(string name);
        bool SetText(int index, string text);
        bool SetMediaByName(string mediaName, bool fitPage);
        bool StartPrint(string docName, PrintOptionConstants option);
        bool PrintOut(int copyCount, PrintOptionConstants option);
        bool EndPrint();
        bool Close();
    }

    /// <summary>
    /// A named field of a label template.
    /// </summary>
    public interface IObject
    {
        string Text { get; set; }
    }

    public interface IPrinter
    {
        string GetMediaName();
    }
}
