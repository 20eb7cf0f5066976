/*
 * App version record without JsonProperty attributes, so its JSON keys follow the property names;
 * Version is System.Version.
 */
using Infrastructure.Enums;
using System;

namespace Infrastructure.Models.Api.Responses
{
    public class MobileVersionResponseModel
    {
        public int Id { get; set; }

        public Version Version { get; set; }

        public MobileOperationSystem OperationSystem { get; set; }

        public MobileVersionPriorityType PriorityType { get; set; }

        public DateTime Created { get; set; }
    }
}
