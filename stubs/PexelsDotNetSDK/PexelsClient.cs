// Small working replacement for the Pexels SDK and its server, which can't be reached here: the client searches
// a short catalog of photos kept below for those whose description holds a word of the query (any case), and
// returns one page of them. The API key is not checked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PexelsDotNetSDK.Models;

namespace PexelsDotNetSDK.Api
{
    public class PexelsClient
    {
        static readonly (int Id, string Description)[] catalog =
        {
            (1031, "sun in a clear sky"),
            (1032, "clear blue sky over the hills"),
            (1041, "white clouds in a blue sky"),
            (1042, "grey overcast clouds over the city"),
            (1043, "scattered clouds at sunset"),
            (1051, "rain drops on a window"),
            (1052, "umbrellas in the rain"),
            (1061, "snow on pine trees"),
            (1062, "fresh snow on a mountain road"),
            (1071, "mist over a lake"),
            (1072, "forest in the morning mist"),
            (1081, "thunderstorm lightning at night")
        };

        public PexelsClient(string apiKey)
        {
        }

        public Task<PhotoPage> SearchPhotosAsync(string query, string locale, int page, int pageSize)
        {
            var words = query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var photos = catalog
                .Where(photo => photo.Description.Split(' ').Any(word => words.Contains(word, StringComparer.OrdinalIgnoreCase)))
                .Skip((page - 1) * pageSize)
                .Take(pageSize)
                .Select(photo => new Photo { source = new Source { medium = $"https://images.pexels.com/photos/{photo.Id}/{photo.Description.Replace(' ', '-')}.jpeg" } })
                .ToList();
            return Task.FromResult(new PhotoPage { photos = photos });
        }
    }
}

namespace PexelsDotNetSDK.Models
{
    public class PhotoPage
    {
        public List<Photo> photos { get; set; }
    }

    public class Photo
    {
        public Source source { get; set; }
    }

    public class Source
    {
        public string medium { get; set; }
    }
}
