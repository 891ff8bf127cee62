/*
 * A plain request holding a list of ids, a flag and one id.
 */
using System.Collections.Generic;

namespace Synolin.Models
{
    public class InterestsRequest
    {
        public List<long> Ids { get; set; }
        public bool Flag { get; set; }
        public long Id { get; set; }
    }
}
