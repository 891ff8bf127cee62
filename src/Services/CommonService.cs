/*
 * Fetches business categories through BaseService GETs: the full list without headers, and a
 * user's saved list, where the caller's headers alone identify the user; a failure gives null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Synolin.Constants;
using Synolin.Models;

namespace Synolin.Services
{
    public class CommonService : BaseService
    {
        public Task<ApiResponse<List<BusinessCategory>>> GetBusinessTypes() => GetAsync<List<BusinessCategory>>(Api.BusinessTypeList);

        /// <summary>
        /// The user is named by the UserId header.
        /// </summary>
        public Task<ApiResponse<List<BusinessCategory>>> GetBusinessTypesByUser(Dictionary<string, string> headers) =>
            GetAsync<List<BusinessCategory>>(Api.BusinessTypeListByUser, headers);
    }
}
