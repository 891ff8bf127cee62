/*
 * Maps each account action to one BaseService call, which returns null on failure. Login, both
 * sign-ups, the forgot-password steps and ChangePassword send no headers, so they work without a
 * session. ChangeFTPassword, user details, interests and notification registration forward the
 * caller's headers. The Data type of each reply says what success carries: the account, its id, or
 * a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Synolin.Constants;
using Synolin.Models;

namespace Synolin.Services
{
    public class UserService : BaseService
    {
        public Task<ApiResponse<User>> Login(LoginRequest request) => PostAsync<User>(Api.Login, request);

        public Task<ApiResponse<User>> Signup(SignupRequest request) => PostAsync<User>(Api.Signup, request);

        /// <summary>
        /// A Facebook or Google account goes to the same sign-up endpoint, which finds or creates it
        /// by email.
        /// </summary>
        public Task<ApiResponse<User>> Signup(SocialSignupRequest request) => PostAsync<User>(Api.Signup, request);

        /// <summary>
        /// E-mails a one-time code; the data is the id of the account it was sent for.
        /// </summary>
        public Task<ApiResponse<long>> ForgotPassword(ForgotPassRequest request) => PostAsync<long>(Api.ForgotPassword, request);

        public Task<ApiResponse<bool>> VerifyForgotOtp(VerifyOtpRequest request) => PostAsync<bool>(Api.VerifyForgotOTP, request);

        public Task<ApiResponse<bool>> ResetPassword(ResetPasswordRequest request) => PostAsync<bool>(Api.ResetPassword, request);

        public Task<ApiResponse<bool>> ChangeFTPassword(ChangePassRequest request, Dictionary<string, string> headers) =>
            PostAsync<bool>(Api.ChangeFirstTimePassword, request, headers);

        /// <summary>
        /// Takes the same request type as ChangeFTPassword but sends no headers.
        /// </summary>
        public Task<ApiResponse<bool>> ChangePassword(ChangePassRequest request) => PostAsync<bool>(Api.ChangePassword, request);

        /// <summary>
        /// The user id travels in the address built by Api.GetUserDetail, and the headers go
        /// alongside it.
        /// </summary>
        public Task<ApiResponse<User>> GeUserDetails(long userId, Dictionary<string, string> headers) =>
            GetAsync<User>(Api.GetUserDetail(userId), headers);

        /// <summary>
        /// The whole User is serialised as the body, so every field it holds is sent.
        /// </summary>
        public Task<ApiResponse<bool>> UpdateUserDetails(User user, Dictionary<string, string> headers) =>
            PostAsync<bool>(Api.UpdateUserDetails, user, headers);

        public Task<ApiResponse<bool>> SaveInterests(InterestsRequest request, Dictionary<string, string> headers) =>
            PostAsync<bool>(Api.SaveInterests, request, headers);

        public Task<ApiResponse<bool>> InsertNotificationRegId(NotificationSaveRegIdRequest request, Dictionary<string, string> headers) =>
            PostAsync<bool>(Api.InsertNotificationRegId, request, headers);
    }
}
