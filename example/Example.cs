// The library's example: hears PositionSaved from each of the five programs, here their stand-ins.
// Usage: Example.exe FILE POSITION
using System;
using Stubs;

static class Example
{
    static void Main(string[] args)
    {
        // Must run before the first new clsInterOp(), so that those calls reach the registered
        // Lanvilin and Nortetia classes.
        Programs.Register();

        // Needs two arguments, args[0] the file and args[1] the position; with fewer, indexing
        // throws IndexOutOfRangeException.
        LANVILIN.clsInterOp lanvilin = new LANVILIN.clsInterOp();
        var lanvilinEvents = ComEvents.Provider<LANVILIN.__clsInterOp_Event>(lanvilin);
        LANVILIN.__clsInterOp_PositionSavedEventHandler lanvilinHandler = (ref string position) => Mark("LANVILIN", ref position);
        lanvilinEvents.PositionSaved += lanvilinHandler;
        lanvilin.OpenFile(args[0]);
        lanvilin.NewOptimization(0, 0, 0, args[1], 0, 0, 0, 0, 0, 0);
        // Run twice to show the handler's change coming back: with POSITION 12 the first save
        // prints 12, the second 12*.
        lanvilin.StartOptimization();
        lanvilin.StartOptimization();
        Console.WriteLine("LANVILIN GetLastError: {0}; GetHwnd: {1}", lanvilin.GetLastError(), lanvilin.GetHwnd());
        // Removing the only handler releases the connection point, so Dispose below has nothing
        // left to unadvise.
        lanvilinEvents.PositionSaved -= lanvilinHandler;
        ((IDisposable)lanvilinEvents).Dispose();

        NORTETIA.clsInterOp nortetia = new NORTETIA.clsInterOp();
        var nortetiaEvents = ComEvents.Provider<NORTETIA.__clsInterOp_Event>(nortetia);
        NORTETIA.__clsInterOp_PositionSavedEventHandler nortetiaHandler = (ref string position) => Mark("NORTETIA", ref position);
        nortetiaEvents.PositionSaved += nortetiaHandler;
        nortetia.OpenFile(args[0]);
        nortetia.NewOptimization(0, 0, 0, args[1], 0, 0, 0);
        nortetia.StartOptimization();
        nortetia.StartOptimization();
        Console.WriteLine("NORTETIA GetLastError: {0}; GetHwnd: {1}", nortetia.GetLastError(), nortetia.GetHwnd());
        nortetiaEvents.PositionSaved -= nortetiaHandler;
        ((IDisposable)nortetiaEvents).Dispose();

        // Server answers FindConnectionPoint only for the GUID it is given, so it takes the source
        // interface's GUID.
        var ixratix = new Server(typeof(IXRATIX.__clsInterOp).GUID) { Position = args[1] };
        var ixratixEvents = ComEvents.Provider<IXRATIX.__clsInterOp_Event>(ixratix);
        IXRATIX.__clsInterOp_PositionSavedEventHandler ixratixHandler = (ref string position) => Mark("IXRATIX", ref position);
        ixratixEvents.PositionSaved += ixratixHandler;
        ixratix.Save();
        ixratix.Save();
        ixratixEvents.PositionSaved -= ixratixHandler;
        ((IDisposable)ixratixEvents).Dispose();

        var solletec = new Server(typeof(SOLLETEC.__clsInterOp).GUID) { Position = args[1] };
        var solletecEvents = ComEvents.Provider<SOLLETEC.__clsInterOp_Event>(solletec);
        SOLLETEC.__clsInterOp_PositionSavedEventHandler solletecHandler = (ref string position) => Mark("SOLLETEC", ref position);
        solletecEvents.PositionSaved += solletecHandler;
        solletec.Save();
        solletec.Save();
        solletecEvents.PositionSaved -= solletecHandler;
        ((IDisposable)solletecEvents).Dispose();

        var vsrdim = new Server(typeof(VSRDIM.__clsInterOp).GUID) { Position = args[1] };
        var vsrdimEvents = ComEvents.Provider<VSRDIM.__clsInterOp_Event>(vsrdim);
        VSRDIM.__clsInterOp_PositionSavedEventHandler vsrdimHandler = (ref string position) => Mark("VSRDIM", ref position);
        vsrdimEvents.PositionSaved += vsrdimHandler;
        vsrdim.Save();
        vsrdim.Save();
        vsrdimEvents.PositionSaved -= vsrdimHandler;
        ((IDisposable)vsrdimEvents).Dispose();
    }

    /// <summary>The handler: prints the position it gets and appends a mark, which goes back to the program.</summary>
    static void Mark(string program, ref string position)
    {
        Console.WriteLine("{0} PositionSaved: {1}", program, position);
        position += "*";
    }
}
