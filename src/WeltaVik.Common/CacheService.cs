/*
 * Keeps a list of Items in the process-wide default MemoryCache in two separate forms: the list
 * object itself for 90 minutes, or a JSON string for 10 minutes. Each store and retrieve pair
 * shares one fixed key, so every caller in the process writes and reads the same entry.
 */
using WeltaVik.Common.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Caching;

public class CacheService
{
    private ObjectCache _cache = MemoryCache.Default;

    public void StoreItemsInCache(List<Items> itemsList)
    {
        var cacheKey = "itemsCacheKey";
        // Absolute expiry, so reads do not extend it; the cache holds this list reference, so
        // later changes to the list show through.
        _cache.Set(cacheKey, itemsList, DateTimeOffset.Now.AddMinutes(90));
    }

    public List<Items> RetrieveItemsFromCache()
    {
        var cacheKey = "itemsCacheKey";
        // Gives null if the entry is missing, expired or not a List<Items>.
        return _cache.Get(cacheKey) as List<Items>;
    }

    public void StoreItemsInCacheAsJson(List<Items> itemsList)
    {
        var cacheKey = "itemsCacheKeyJson";
        string json = JsonConvert.SerializeObject(itemsList);
        _cache.Set(cacheKey, json, DateTimeOffset.Now.AddMinutes(10));
    }

    public List<Items> RetrieveItemsFromCacheAsJson()
    {
        var cacheKey = "itemsCacheKeyJson";
        var json = _cache.Get(cacheKey) as string;
        // A missing or expired entry returns null without deserializing.
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }

        // Each call builds a fresh copy of the list.
        return JsonConvert.DeserializeObject<List<Items>>(json);
    }
}
