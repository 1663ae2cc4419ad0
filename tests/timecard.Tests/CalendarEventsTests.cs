/*
 * Checks that handlers added to DCalendarEvents_Event receive calendar events through the event
 * provider named by its ComEventInterface attribute. Container and Point act as the connection
 * point container the provider is built with: FindConnectionPoint records the interface asked for,
 * and Advise stores each sink under a cookie counting from 1. The test calls the stored sinks as
 * the calendar would. It then checks that removing a handler unadvises only its own cookie and
 * that Dispose unadvises the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using MSACAL;
using Xunit;

namespace timecard.Tests
{
    // C1: a caller's handler receives the calendar's events through DCalendarEvents_Event,
    // joined to the provider the way the runtime joins them (ComEventInterface).
    public class CalendarEventsTests
    {
#pragma warning disable 618
        class Point : UCOMIConnectionPoint
        {
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            public readonly List<int> Unadvised = new List<int>();
            int next = 1;
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks[pdwCookie] = pUnkSink; }
            public void Unadvise(int dwCookie) { Sinks.Remove(dwCookie); Unadvised.Add(dwCookie); }
            public void GetConnectionInterface(out Guid pIID) { pIID = typeof(DCalendarEvents).GUID; }
            public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out UCOMIEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        class Container : UCOMIConnectionPointContainer
        {
            public readonly Point Point = new Point();
            public Guid Asked;
            public void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP) { Asked = riid; ppCP = Point; }
            public void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        }
#pragma warning restore 618

        [Fact]
        public void Click_reaches_the_handler_until_it_is_removed_and_dispose_unadvises_the_rest()
        {
            var attr = (ComEventInterfaceAttribute)typeof(DCalendarEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false).Single();
            Assert.Equal(typeof(DCalendarEvents), attr.SourceInterface);
            var container = new Container();
            // The provider type is created with NonPublic binding and given the container as its
            // only constructor argument.
            var events = (DCalendarEvents_Event)Activator.CreateInstance(attr.EventProvider,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { container }, null);

            int clicks = 0;
            short cancelled = 0;
            DCalendarEvents_ClickEventHandler onClick = () => clicks++;
            // Removing a handler that was never added must create no sink, as the count of 2 below
            // shows.
            events.Click -= onClick;    // never added: nothing to remove
            events.Click += onClick;
            events.BeforeUpdate += (ref short c) => c = 1;
            Assert.Equal(typeof(DCalendarEvents).GUID, container.Asked);
            // Each event kind gets its own sink: Click takes cookie 1 and BeforeUpdate takes
            // cookie 2.
            Assert.Equal(2, container.Point.Sinks.Count);

            // Both sinks receive both calls, yet each event reaches its handler only once. This
            // shows that a sink forwards only its own event.
            foreach (DCalendarEvents sink in container.Point.Sinks.Values.ToList())
            {
                sink.Click();
                sink.BeforeUpdate(ref cancelled);
            }
            Assert.Equal(1, clicks);
            Assert.Equal(1, cancelled);

            // Click was advised first, so removing its handler must unadvise cookie 1 alone.
            events.Click -= onClick;
            Assert.Equal(new[] { 1 }, container.Point.Unadvised);
            // The sink left is the BeforeUpdate one, so a Click on it must not reach the removed
            // handler.
            foreach (DCalendarEvents sink in container.Point.Sinks.Values) sink.Click();
            Assert.Equal(1, clicks);

            ((IDisposable)events).Dispose();
            // Dispose unadvises the remaining cookie 2 and leaves no sinks.
            Assert.Equal(new[] { 1, 2 }, container.Point.Unadvised);
            Assert.Empty(container.Point.Sinks);
        }
    }
}
