/*
 * Checks that Mediator passes each notification, null included, to every callback registered under
 * its message name, in order, and to none under another name.
 */
using System.Collections.Generic;
using GALRAVIO.Helpers;
using Xunit;

namespace GALRAVIO.Tests
{
    public class MediatorTests
    {
        [Fact]
        public void EveryCallbackOfAMessageGetsEachNotificationAndNoOther()
        {
            var first = new List<object>();
            var second = new List<object>();
            var other = new List<object>();
            Mediator.Register("MediatorTests.Profile", first.Add);
            Mediator.Register("MediatorTests.Profile", second.Add);
            Mediator.Register("MediatorTests.Other", other.Add);

            Mediator.NotifyColleagues("MediatorTests.Profile", "A");
            Mediator.NotifyColleagues("MediatorTests.Profile", null);
            // A message with no callbacks is simply dropped, with no exception.
            Mediator.NotifyColleagues("MediatorTests.Nobody", "B");

            Assert.Equal(new object[] { "A", null }, first);
            Assert.Equal(new object[] { "A", null }, second);
            Assert.Empty(other);
        }
    }
}
