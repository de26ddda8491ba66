/*
 * Checks that CacheService gives back the very list it stored as objects, and that its JSON copy
 * keeps an item's key, user_id, created_at and field values.
 */
using System;
using System.Collections.Generic;
using WeltaVik.Common.Models;
using Xunit;

namespace WeltaVik.Tests
{
    public class CacheServiceTests
    {
        [Fact]
        public void StoresItemsAndGivesThemBackAsObjectsAndAsJson()
        {
            var items = new List<Items>
            {
                new Items
                {
                    key = "k1",
                    item_name = "passwords",
                    vault = "passwords",
                    created_at = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc),
                    user_id = 7,
                    fields = new List<Fields> { new Fields { key = "passwords_title", value = "enc", type = "text" } }
                }
            };
            var cache = new CacheService();

            cache.StoreItemsInCache(items);
            cache.StoreItemsInCacheAsJson(items);

            // Assert.Same checks that the object store returns the same reference, not a copy.
            Assert.Same(items, cache.RetrieveItemsFromCache());
            var fromJson = cache.RetrieveItemsFromCacheAsJson();
            Assert.Equal("k1", Assert.Single(fromJson).key);
            Assert.Equal(7, fromJson[0].user_id);
            // DateTime equality compares ticks only, so this checks that the instant survives the
            // JSON round trip, not its Kind.
            Assert.Equal(items[0].created_at, fromJson[0].created_at);
            Assert.Equal("enc", Assert.Single(fromJson[0].fields).value);
        }
    }
}
