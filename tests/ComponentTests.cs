using System;
using System.IO;
using System.Runtime.InteropServices;
using Stubs;
using Xunit;

/// <summary>The LANVILIN and NORTETIA components, created with new clsInterOp() through the stand-in COM activation.</summary>
public class ComponentTests
{
    /// <summary>
    /// A fresh GUID name in the temp folder, so the file does not exist and OpenFile records an
    /// error naming it.
    /// </summary>
    static readonly string MissingFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");

    static ComponentTests()
    {
        // Registration runs once, before any test creates a clsInterOp.
        Programs.Register();
    }

    [Fact]
    public void Lanvilin()
    {
        LANVILIN.clsInterOp program = new LANVILIN.clsInterOp();
        // Confirms that creation went through COM activation rather than a managed constructor.
        Assert.True(Marshal.IsComObject(program));
        var events = ComEvents.Provider<LANVILIN.__clsInterOp_Event>(program);
        string heard = null;
        events.PositionSaved += (ref string position) => heard = position;

        program.OpenFile(MissingFile);
        Assert.Equal(0, program.NewOptimization(1, 2, 3, "12", 4, 5, 6, 7, 8, 9));
        program.StartOptimization();

        // The handler hears the position that NewOptimization was given.
        Assert.Equal("12", heard);
        Assert.Contains(MissingFile, program.GetLastError());
        ((IDisposable)events).Dispose();
    }

    [Fact]
    public void Nortetia()
    {
        NORTETIA.clsInterOp program = new NORTETIA.clsInterOp();
        Assert.True(Marshal.IsComObject(program));
        var events = ComEvents.Provider<NORTETIA.__clsInterOp_Event>(program);
        string heard = null;
        events.PositionSaved += (ref string position) => heard = position;

        program.OpenFile(MissingFile);
        Assert.Equal(0, program.NewOptimization(1, 2, 3, "12", 4, 5, 6));
        program.set_Width(640);
        program.set_Height(480);
        program.StartOptimization();

        Assert.Equal("12", heard);
        Assert.Contains(MissingFile, program.GetLastError());
        Assert.Equal(640, program.get_Width());
        Assert.Equal(480, program.get_Height());
        ((IDisposable)events).Dispose();
    }
}
