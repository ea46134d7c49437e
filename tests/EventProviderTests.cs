using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Stubs;
using Xunit;

/// <summary>
/// Each test runs for the five assemblies: the real __clsInterOp_EventProvider and
/// __clsInterOp_SinkHelper, created as the runtime would, over a stand-in server whose position is "7".
/// </summary>
public class EventProviderTests
{
    /// <summary>
    /// Each assembly has its own delegate and provider types, so every test runs once per event
    /// interface.
    /// </summary>
    public static TheoryData<Type> EventInterfaces => new TheoryData<Type>
    {
        typeof(IXRATIX.__clsInterOp_Event), typeof(SOLLETEC.__clsInterOp_Event), typeof(LANVILIN.__clsInterOp_Event),
        typeof(VSRDIM.__clsInterOp_Event), typeof(NORTETIA.__clsInterOp_Event),
    };

    [Theory, MemberData(nameof(EventInterfaces))]
    public void SavedPositionReachesTheHandlersInOrderAndTheirChangesReachTheServer(Type eventInterface)
    {
        using (var events = new Events(eventInterface))
        {
            events.Add(events.Handler("A"));
            events.Add(events.Handler("B"));

            // A hears 7 and writes back 7A; B hears 7A and writes back 7AB, which the server
            // keeps.
            Assert.Equal("A:7 B:7A", events.Save());
            Assert.Equal("7AB", events.Server.Position);
        }
    }

    [Theory, MemberData(nameof(EventInterfaces))]
    public void RemovingTheLastHandlerReleasesTheConnectionPointAndALaterAddConnectsAgain(Type eventInterface)
    {
        using (var events = new Events(eventInterface))
        {
            Delegate a = events.Handler("A"), b = events.Handler("B");
            events.Add(a);
            events.Add(b);

            events.Remove(a);
            Assert.Equal("B:7", events.Save());
            events.Remove(b);
            // Removing the last handler releases the connection point, so only the server's own
            // reference remains.
            Assert.False(events.Server.Connected);
            Assert.Equal("", events.Save());

            events.Add(a);
            // The earlier save with only B left the position at 7B, so the reconnected A hears 7B.
            Assert.Equal("A:7B", events.Save());
        }
    }

    [Theory, MemberData(nameof(EventInterfaces))]
    public void RemovingAHandlerNeverAddedChangesNothing(Type eventInterface)
    {
        using (var events = new Events(eventInterface))
        {
            // Handler builds a new target on each call, so this delegate equals none already
            // added.
            events.Remove(events.Handler("A"));
            Assert.False(events.Server.Connected);

            events.Add(events.Handler("B"));
            events.Remove(events.Handler("A"));
            Assert.Equal("B:7", events.Save());
        }
    }

    [Theory, MemberData(nameof(EventInterfaces))]
    public void AHandlerAddedTwiceNeedsTwoRemoves(Type eventInterface)
    {
        using (var events = new Events(eventInterface))
        {
            Delegate a = events.Handler("A");
            events.Add(a);
            events.Add(a);

            events.Remove(a);
            // Each add advised its own sink, so one remove leaves one sink and A is heard once.
            Assert.Equal("A:7", events.Save());
            events.Remove(a);
            Assert.False(events.Server.Connected);
        }
    }

    [Theory, MemberData(nameof(EventInterfaces))]
    public void DisposeDisconnectsTheHandlersStillAdded(Type eventInterface)
    {
        var events = new Events(eventInterface);
        events.Add(events.Handler("A"));
        events.Add(events.Handler("B"));

        events.Dispose();
        Assert.Equal("", events.Save());
        Assert.False(events.Server.Connected);

        // A provider that never connected has no connection point to release, and its Dispose must
        // not throw.
        new Events(eventInterface).Dispose();
    }

    /// <summary>
    /// One assembly's event provider over a stand-in server, and handlers that log what they hear.
    /// Disposed in each test: Mono aborts when a provider's finalizer meets a connection point RCW
    /// that was finalized before it.
    /// </summary>
    sealed class Events : IDisposable
    {
        public readonly Server Server;
        public readonly object Provider;
        readonly EventInfo positionSaved;
        readonly List<string> heard = new List<string>();

        public Events(Type eventInterface)
        {
            var attribute = (ComEventInterfaceAttribute)eventInterface.GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            Server = new Server(attribute.SourceInterface.GUID) { Position = "7" };
            Provider = ComEvents.Provider(eventInterface, Server);
            positionSaved = eventInterface.GetEvent("PositionSaved");
        }

        /// <summary>A handler that logs "name:position" and appends its name to the position.</summary>
        public Delegate Handler(string name)
        {
            // CreateDelegate builds this assembly's own delegate type, whose ref string signature
            // Handle matches.
            return Delegate.CreateDelegate(positionSaved.EventHandlerType, new Handler(name, heard), nameof(EventProviderTests.Handler.Handle));
        }

        /// <summary>
        /// The EventInfo comes from the event interface, so this calls the provider's explicit add
        /// accessor.
        /// </summary>
        public void Add(Delegate handler) { positionSaved.AddEventHandler(Provider, handler); }

        public void Remove(Delegate handler) { positionSaved.RemoveEventHandler(Provider, handler); }

        public void Dispose() { ((IDisposable)Provider).Dispose(); }

        /// <summary>Saves the server's position; returns what the handlers heard.</summary>
        public string Save()
        {
            heard.Clear();
            Server.Save();
            return string.Join(" ", heard);
        }
    }

    sealed class Handler
    {
        readonly string name;
        readonly List<string> heard;

        public Handler(string name, List<string> heard)
        {
            this.name = name;
            this.heard = heard;
        }

        public void Handle(ref string position)
        {
            heard.Add(name + ":" + position);
            position += name;
        }
    }
}
