/*
 * Forwards store calls through BaseService with the caller's headers. List and search pages and
 * both review calls post their request as JSON, while detail and voucher lookups are GETs whose
 * address the Api helpers build from the request. Each returns null on failure, as BaseService
 * does.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Synolin.Constants;
using Synolin.Models;

namespace Synolin.Services
{
    public class StoreService : BaseService
    {
        public Task<ApiResponse<Paging<Store>>> GetOffers(StoreListRequest request, Dictionary<string, string> headers) =>
            PostAsync<Paging<Store>>(Api.StoreList, request, headers);

        public Task<ApiResponse<Paging<Store>>> GetSearchOffers(StoreListRequest request, Dictionary<string, string> headers) =>
            PostAsync<Paging<Store>>(Api.SearchOffers, request, headers);

        /// <summary>
        /// Nothing is posted, so every field the server needs must end up in the address that
        /// Api.OfferDetail builds.
        /// </summary>
        public Task<ApiResponse<Store>> GetOfferDetail(StoreDetailRequest request, Dictionary<string, string> headers) =>
            GetAsync<Store>(Api.OfferDetail(request), headers);

        public Task<ApiResponse<Store>> GetScanVoucherCode(RedeemCodeRequest request, Dictionary<string, string> headers) =>
            GetAsync<Store>(Api.GetScanVoucherCode(request), headers);

        public Task<ApiResponse<Review>> AddReview(Review review, Dictionary<string, string> headers) =>
            PostAsync<Review>(Api.AddReview, review, headers);

        public Task<ApiResponse<Review>> UpdateReview(Review review, Dictionary<string, string> headers) =>
            PostAsync<Review>(Api.UpdateReview, review, headers);
    }
}
