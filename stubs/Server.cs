// Stand-in for an optimization program's connectable object: one source interface, served through
// the native connection point of libole32.so, and a call that saves a position to every advised sink.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Stubs
{
    public class Server : IConnectionPointContainer
    {
        const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        [DllImport("ole32.dll")]
        static extern IntPtr ConnectionPointCreate(ref Guid iid);

        [DllImport("ole32.dll")]
        static extern int ConnectionPointSinks(IntPtr connectionPoint, IntPtr[] sinks, int max);

        readonly Guid source;
        readonly IntPtr connectionPoint;

        public Server(Guid sourceInterface)
        {
            source = sourceInterface;
            connectionPoint = ConnectionPointCreate(ref source);
        }

        /// <summary>The current position: what the next save sends, and what the handlers wrote back.</summary>
        public string Position { get; set; }

        /// <summary>Whether a client holds the connection point: a reference beyond the server's own.</summary>
        public bool Connected
        {
            get
            {
                Marshal.AddRef(connectionPoint);
                return Marshal.Release(connectionPoint) > 1;
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != source)
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
            ppCP = (IConnectionPoint)Marshal.GetObjectForIUnknown(connectionPoint);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calls PositionSaved (DispId 1 of the source interface) on every advised sink in the order
        /// advised; each gets what the one before wrote back, and the last change is kept.
        /// </summary>
        public void Save()
        {
            var sinks = new IntPtr[64];
            int count = ConnectionPointSinks(connectionPoint, sinks, sinks.Length);
            for (int i = 0; i < count; i++)
            {
                object sink = Marshal.GetObjectForIUnknown(sinks[i]);
                MethodInfo positionSaved = sink.GetType().GetInterfaces().Single(type => type.GUID == source)
                    .GetMethods().Single(method => method.GetCustomAttribute<DispIdAttribute>()?.Value == 1);
                var arguments = new object[] { Position };
                positionSaved.Invoke(sink, arguments);
                Position = (string)arguments[0];
            }
        }
    }
}
