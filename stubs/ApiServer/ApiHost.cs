// Stand-in for the app's REST server (under /api) and for the YouTube Data API (under /youtube/v3), on
// loopback. Only the endpoints the app's services call, with real rules over in-memory state seeded from
// seed.json; every /api reply is the envelope {Code, Message, Data}: Code 100 is success. E-mails are
// printed and kept in the outbox. A request whose AuthKey header matches no session gets Code 403.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ApiServer
{
    public class Mail
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class ServerState
    {
        public Seed Data { get; } = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
        public List<Mail> Outbox { get; } = new List<Mail>();
        public Dictionary<string, long> Sessions { get; } = new Dictionary<string, long>();
        public Random Random { get; } = new Random();

        public void Send(string to, string subject, string body)
        {
            Outbox.Add(new Mail { To = to, Subject = subject, Body = body });
            Console.WriteLine($"[mail] to {to}: {subject}: {body}");
        }
    }

    public static class ApiHost
    {
        const int PageSize = 5;

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSingleton<ServerState>();
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            var state = app.Services.GetRequiredService<ServerState>();
            var data = state.Data;

            app.Use(async (context, next) =>
            {
                var key = context.Request.Headers["AuthKey"].ToString();
                if (context.Request.Path.StartsWithSegments("/api") && key.Length > 0 && !state.Sessions.ContainsKey(key))
                {
                    await Results.Json(new { Code = 403, Message = "Your session has expired. Please login again." }).ExecuteAsync(context);
                    return;
                }
                await next();
            });

            Account Find(long id) => data.Users.FirstOrDefault(u => u.UserId == id);
            Account FindByEmail(string email) => data.Users.FirstOrDefault(u => string.Equals(u.UserEmail, email?.Trim(), StringComparison.OrdinalIgnoreCase));
            object Types(IEnumerable<long> ids) => data.BusinessTypes.Where(t => ids.Contains(t.BusinessTypeId)).ToList();

            object UserReply(Account u, string authKey = null) => new
            {
                u.UserId, UserTypeId = 1, u.UserEmail, u.UserName, u.FirstName, u.LastName, u.Gender, u.UserContactNumber, u.UserAddress,
                IsActive = true, IsGuest = false, FavBizTypes = Types(u.FavTypeIds), FavCount = 0, HistoryCount = 0, AuthKey = authKey,
                NotificationDistanceId = 1, NotificationDistance = 5, Id = u.SocialId, u.IsFacebook, u.IsGmail, u.IsChangePassword, u.ProfilePic
            };

            string NewSession(Account u)
            {
                var key = Guid.NewGuid().ToString("N");
                state.Sessions[key] = u.UserId;
                return key;
            }

            app.MapPost("/api/User/Login", (JsonObject body) =>
            {
                var user = FindByEmail(Str(body, "UserEmail"));
                if (user == null || user.Password == null || user.Password != Str(body, "Password"))
                    return Fail("Invalid email or password.");
                return Ok(UserReply(user, NewSession(user)));
            });

            app.MapPost("/api/User/SignUp", (JsonObject body) =>
            {
                var email = Str(body, "UserEmail")?.Trim();
                var name = Str(body, "UserName")?.Trim();
                if (Bool(body, "IsFacebook") || Bool(body, "IsGmail"))
                {
                    if (string.IsNullOrEmpty(email)) return Fail("An email is needed to sign up.");
                    var found = FindByEmail(email);
                    if (found == null)
                    {
                        found = new Account { UserId = data.Users.Max(u => u.UserId) + 1, UserEmail = email, UserName = name, FirstName = name };
                        data.Users.Add(found);
                    }
                    found.SocialId = Str(body, "Id");
                    found.IsFacebook = Bool(body, "IsFacebook");
                    found.IsGmail = Bool(body, "IsGmail");
                    found.ProfilePic = found.ProfilePic ?? Str(body, "ProfilePic");
                    return Ok(UserReply(found, NewSession(found)));
                }
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(email)) return Fail("Name and email are required.");
                if (!email.Contains("@")) return Fail("Please enter a valid email.");
                if (FindByEmail(email) != null) return Fail("This email is already registered.");
                var password = new string(Enumerable.Range(0, 8).Select(_ => "abcdefghjkmnpqrstuvwxyz23456789"[state.Random.Next(31)]).ToArray());
                var user = new Account
                {
                    UserId = data.Users.Max(u => u.UserId) + 1, UserEmail = email, UserName = name, FirstName = name, Password = password, IsChangePassword = true
                };
                data.Users.Add(user);
                state.Send(email, "Your Synolin password", password);
                return Ok(UserReply(user));
            });

            app.MapPost("/api/User/ForgotPassword", (JsonObject body) =>
            {
                var user = FindByEmail(Str(body, "EmailId"));
                if (user == null) return Fail("No account found for this email.");
                user.Otp = state.Random.Next(100000, 1000000).ToString();
                user.OtpVerified = false;
                state.Send(user.UserEmail, "Your Synolin OTP", user.Otp);
                return Ok(user.UserId);
            });

            app.MapPost("/api/User/VerifyForgotOTP", (JsonObject body) =>
            {
                var user = Find(Long(body, "UserId"));
                if (user?.Otp == null || user.Otp != Str(body, "OtpValue")?.Trim()) return Fail("Invalid OTP.");
                user.OtpVerified = true;
                return Ok(true);
            });

            app.MapPost("/api/User/ResetPassword", (JsonObject body) =>
            {
                var user = Find(Long(body, "UserId"));
                if (user == null || !user.OtpVerified) return Fail("Please verify the OTP first.");
                var password = Str(body, "NewPin");
                if (password == null || password.Length < 6) return Fail("Password must be at least 6 characters.");
                user.Password = password;
                user.Otp = null;
                user.OtpVerified = false;
                return Ok(true);
            });

            app.MapPost("/api/User/ChangeFirstTimePassword", (JsonObject body) =>
            {
                var user = Find(Long(body, "UserId"));
                if (user == null) return Fail("User not found.");
                var password = Str(body, "NewPin");
                if (password == null || password.Length < 6) return Fail("Password must be at least 6 characters.");
                user.Password = password;
                user.IsChangePassword = false;
                return Ok(true);
            });

            app.MapPost("/api/User/ChangePassword", (JsonObject body) =>
            {
                var user = Find(Long(body, "UserId"));
                if (user == null) return Fail("User not found.");
                if (user.Password != Str(body, "OldPin")) return Fail("Old password is incorrect.");
                var password = Str(body, "NewPin");
                if (password == null || password.Length < 6) return Fail("Password must be at least 6 characters.");
                user.Password = password;
                return Ok(true);
            });

            app.MapGet("/api/User/GetUserDetail", (long userId) =>
            {
                var user = Find(userId);
                return user == null ? Fail("User not found.") : Ok(UserReply(user));
            });

            app.MapPost("/api/User/UpdateUserDetails", (JsonObject body) =>
            {
                var user = Find(Long(body, "UserId"));
                if (user == null) return Fail("User not found.");
                var gender = Str(body, "Gender");
                if (!string.IsNullOrEmpty(gender) && gender != "Male" && gender != "Female") return Fail("Gender must be Male or Female.");
                user.FirstName = Str(body, "FirstName");
                user.LastName = Str(body, "LastName");
                user.Gender = gender;
                user.UserContactNumber = Str(body, "UserContactNumber");
                user.UserAddress = Str(body, "UserAddress");
                user.ProfilePic = Str(body, "ProfilePic");
                return Ok(true);
            });

            app.MapPost("/api/User/SaveInterests", (JsonObject body) =>
            {
                var user = Find(Long(body, "Id"));
                if (user == null) return Fail("User not found.");
                var ids = (body["Ids"] as JsonArray ?? new JsonArray()).Select(x => x.GetValue<long>()).Distinct().ToList();
                if (ids.Any(id => !data.BusinessTypes.Any(t => t.BusinessTypeId == id && t.IsActive))) return Fail("Unknown business type.");
                user.FavTypeIds = ids;
                return Ok(true);
            });

            app.MapGet("/api/User/GetUserBussinessTypeList", (HttpRequest request) =>
            {
                var user = long.TryParse(request.Headers["UserId"].ToString(), out var id) ? Find(id) : null;
                return user == null ? Fail("User not found.") : Ok(Types(user.FavTypeIds));
            });

            app.MapGet("/api/Common/GetBusinessTypeList", () => Ok(data.BusinessTypes));

            app.MapPost("/api/Common/InsertNotificationRegId", (JsonObject body) =>
            {
                var user = Find(Long(body, "UserId"));
                if (user == null) return Fail("User not found.");
                if (string.IsNullOrEmpty(Str(body, "RegId"))) return Fail("A registration id is required.");
                user.Registrations.RemoveAll(r => r.UDID == Str(body, "UDID"));
                user.Registrations.Add(new Registration { RegId = Str(body, "RegId"), UDID = Str(body, "UDID"), OS = Str(body, "OS") });
                return Ok(true);
            });

            object StoreReply(StoreRecord s, double lat, double lng) => new
            {
                s.StoreId, OfferId = s.StoreId, s.StoreName, s.StoreDesc, s.StoreImgPath, s.StoreAddress, s.StoreLat, s.StoreLong,
                BusinessTypeId = s.BusinessTypeIds[0], BusinessTypeName = data.BusinessTypes.First(t => t.BusinessTypeId == s.BusinessTypeIds[0]).BusinessTypeName,
                Distance = Math.Round(Distance(lat, lng, s.StoreLat, s.StoreLong), 1), s.ContactDetails, s.OpeningTime, s.ClosingTime,
                AvgRating = (int)Math.Round(data.Reviews.Where(r => r.StoreId == s.StoreId).Select(r => r.Rating).DefaultIfEmpty(0).Average())
            };

            IResult StorePage(JsonObject body, bool search)
            {
                double lat = Double(body, "Lat"), lng = Double(body, "Long");
                var types = (body["List"] as JsonArray ?? new JsonArray()).Select(x => x["BusinessTypeId"].GetValue<long>()).ToList();
                var text = search ? Str(body, "SearchText")?.Trim() ?? "" : "";
                var page = Math.Max(1, (int)Long(body, "PageNo"));
                var found = data.Stores
                    .Where(s => types.Count == 0 || s.BusinessTypeIds.Any(types.Contains))
                    .Where(s => text.Length == 0 || s.StoreName.Contains(text, StringComparison.OrdinalIgnoreCase) || s.StoreAddress.Contains(text, StringComparison.OrdinalIgnoreCase)
                        || s.BusinessTypeIds.Any(id => data.BusinessTypes.Any(t => t.BusinessTypeId == id && t.BusinessTypeName.Contains(text, StringComparison.OrdinalIgnoreCase))))
                    .OrderBy(s => Distance(lat, lng, s.StoreLat, s.StoreLong)).ThenBy(s => s.StoreId)
                    .Skip((page - 1) * PageSize).Take(PageSize).Select(s => StoreReply(s, lat, lng)).ToList();
                return Ok(new { List = found, PageNo = page + 1, StartIndex = (page - 1) * PageSize, EndIndex = (page - 1) * PageSize + found.Count, Lat = lat, Long = lng, SearchText = text });
            }

            app.MapPost("/api/Store/GetStoreList", (JsonObject body) => StorePage(body, false));
            app.MapPost("/api/Store/GetSearchStoreList", (JsonObject body) => StorePage(body, true));

            object ReviewReply(ReviewRecord r) => new
            {
                r.ReviewId, r.UserId, r.StoreId, r.UserName, r.UserReview, r.Rating, UserProfilePicture = Find(r.UserId)?.ProfilePic,
                UserReviewDayDiff = "today", UserRatedStr = $"Rated {r.Rating:0}"
            };

            app.MapGet("/api/Store/GetStoreDetail", (long storeId, long userId) =>
            {
                var s = data.Stores.FirstOrDefault(x => x.StoreId == storeId);
                if (s == null) return Fail("Store not found.");
                var reviews = data.Reviews.Where(r => r.StoreId == storeId).ToList();
                var self = reviews.FirstOrDefault(r => r.UserId == userId);
                return Ok(new
                {
                    s.StoreId, OfferId = s.StoreId, s.StoreName, s.StoreDesc, s.StoreImgPath, s.StoreAddress, s.StoreLat, s.StoreLong, s.ContactDetails,
                    s.OpeningTime, s.ClosingTime, YoutubeLink = s.YoutubeLink ?? "", s.Discount, ISPercentage = s.IsPercentage,
                    StoreImageList = s.Images.Select((p, i) => new { ImageId = i + 1, Id = i + 1, Path = p }),
                    StoreMenuList = s.Menu.Select((p, i) => new { ImageId = i + 1, Id = i + 1, Path = p }),
                    BusinessTypeList = Types(s.BusinessTypeIds),
                    PaymentTypeList = s.Payments.Select(p => new { TypeName = p }),
                    FeaturesList = s.Features.Select(f => new { FeatureName = f }),
                    SelfReview = self == null ? null : ReviewReply(self),
                    ReviewList = reviews.Where(r => r != self).Select(ReviewReply)
                });
            });

            app.MapGet("/api/Store/ScanVoucherCode", (long userId, string voucherCode) =>
            {
                var s = data.Stores.FirstOrDefault(x => x.VoucherCode == voucherCode?.Trim());
                if (Find(userId) == null) return Fail("User not found.");
                if (s == null) return Fail("Invalid voucher code.");
                return Ok(new { s.StoreId, OfferId = s.StoreId, s.StoreName, s.StoreImgPath, s.StoreAddress, s.Discount, ISPercentage = s.IsPercentage });
            });

            app.MapPost("/api/Store/InsertStoreReview", (JsonObject body) =>
            {
                var user = Find(Long(body, "UserId"));
                var storeId = Long(body, "StoreId");
                if (user == null || !data.Stores.Any(s => s.StoreId == storeId)) return Fail("Store or user not found.");
                var rating = Double(body, "Rating");
                if (rating < 1 || rating > 5) return Fail("Please select a rating.");
                if (data.Reviews.Any(r => r.StoreId == storeId && r.UserId == user.UserId)) return Fail("You have already reviewed this store.");
                var review = new ReviewRecord
                {
                    ReviewId = data.Reviews.Select(r => r.ReviewId).DefaultIfEmpty(0).Max() + 1, StoreId = storeId, UserId = user.UserId,
                    UserName = Str(body, "UserName") ?? user.UserName, UserReview = Str(body, "UserReview"), Rating = rating
                };
                data.Reviews.Add(review);
                return Ok(ReviewReply(review));
            });

            app.MapPost("/api/Store/UpdateStoreReview", (JsonObject body) =>
            {
                var review = data.Reviews.FirstOrDefault(r => r.ReviewId == Long(body, "ReviewId") && r.UserId == Long(body, "UserId"));
                if (review == null) return Fail("Review not found.");
                var rating = Double(body, "Rating");
                if (rating < 1 || rating > 5) return Fail("Please select a rating.");
                review.Rating = rating;
                review.UserReview = Str(body, "UserReview");
                return Ok(ReviewReply(review));
            });

            // Unlike the YouTube Data API, this search needs no key and ignores the key, part,
            // type and order parameters. Results therefore come in seed order rather than newest
            // first, and no auth or quota error is ever returned.
            app.MapGet("/youtube/v3/search", (string channelId, string pageToken, int? maxResults) =>
            {
                var videos = channelId == data.Youtube.ChannelId ? data.Youtube.Videos : new List<Video>();
                var start = 0;
                // Page tokens here are "o" followed by the start offset, while YouTube's tokens
                // are opaque. For example, with 10 per page and 20 videos, the first page gives
                // "o10", and from "o10" the next token is null because 20 is not below 20.
                if (pageToken != null && !(pageToken.StartsWith("o") && int.TryParse(pageToken.Substring(1), out start)))
                    return Results.Json(new { error = new { code = 400, message = "Invalid page token." } }, statusCode: 400);
                // Any maxResults is used as given, while YouTube accepts only 0 to 50; when it is
                // absent, both use 5.
                var size = maxResults ?? 5;
                return Results.Json(new
                {
                    kind = "youtube#searchListResponse",
                    nextPageToken = start + size < videos.Count ? $"o{start + size}" : null,
                    pageInfo = new { totalResults = videos.Count, resultsPerPage = size },
                    items = videos.Skip(start).Take(size).Select(v => new { kind = "youtube#searchResult", etag = v.Id, id = new { kind = "youtube#video", videoId = v.Id } })
                });
            });

            // Unlike YouTube, snippet and statistics are always returned whatever part asks for,
            // no key is needed, and a missing id gives an empty list instead of an error.
            app.MapGet("/youtube/v3/videos", (string id) => Results.Json(new
            {
                kind = "youtube#videoListResponse",
                items = (id ?? "").Split(',').Select(x => data.Youtube.Videos.FirstOrDefault(v => v.Id == x)).Where(v => v != null).Select(v => new
                {
                    kind = "youtube#video", etag = v.Id, id = v.Id,
                    snippet = new { title = v.Title, description = v.Description, publishedAt = v.PublishedAt, thumbnails = new { medium = new { url = $"https://img.example/videos/{v.Id}.jpg" } } },
                    statistics = new { viewCount = v.ViewCount.ToString(), likeCount = v.LikeCount.ToString() }
                })
            }));

            return app;
        }

        static IResult Ok(object data) => Results.Json(new { isAuthorised = 1, Code = 100, Message = "Success", Succeeded = 1, Data = data });

        static IResult Fail(string message) => Results.Json(new { isAuthorised = 1, Code = 101, Message = message, Succeeded = 0 });

        static string Str(JsonObject body, string key) => body[key]?.GetValueKind() == JsonValueKind.String ? body[key].GetValue<string>() : null;

        static bool Bool(JsonObject body, string key) => body[key]?.GetValueKind() == JsonValueKind.True;

        static long Long(JsonObject body, string key) => body[key]?.GetValueKind() == JsonValueKind.Number ? (long)body[key].GetValue<double>() : 0;

        static double Double(JsonObject body, string key) => body[key]?.GetValueKind() == JsonValueKind.Number ? body[key].GetValue<double>() : 0;

        /// <summary>Kilometres between two points on the earth.</summary>
        public static double Distance(double lat1, double lng1, double lat2, double lng2)
        {
            double Rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
