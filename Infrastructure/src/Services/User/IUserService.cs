/*
 * Contract for the member's profile and session. It holds settable profile fields, guest and dev
 * flags, asynchronous login and account creation that report success as a bool, and reward points
 * that can be fetched, reserved, freed or reset. Events report changes to the points and the user
 * info, and a login. ClearUserData and IsAuthorised let callers reset or test the session.
 */
using Infrastructure.Models.Api.Requests;
using System;
using System.Threading.Tasks;

namespace Infrastructure.Services.User
{
    public interface IUserService
    {
        int MemberId { get; set; }

        string ProfilePhoto { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string FullName { get; }

        string MemberEmail { get; set; }

        string MemberPhone { get; set; }

        string ZipCode { get; set; }

        string City { get; set; }

        string InviteCode { get; set; }

        bool IsSubscribeEmail { get; set; }

        bool IsSubscribeSms { get; set; }

        DateTime? Birthday { get; set; }

        decimal RewardPoints { get; }

        bool IsDevMode { get; set; }

        bool IsGuest { get; set; }

        bool IsAuthorised();

        void FetchUserData();

        void FetchUserRewardPointsData();

        void ReserveRewardPoints(decimal points);

        void FreeRewardPoints(decimal points);

        void ResetReservedRewardPoints();

        void ClearUserData();

        Task<bool> Authorize(string login, string password);

        Task<bool> CreateAccount(CreateNewMemberRequestModel model);

        event EventHandler<decimal> OnRewardPointsChanged;

        event EventHandler<bool> OnUserInfoChanged;

        event EventHandler OnUserLoggedIn;
    }
}
