/*
 * Contract exposing a list of banner view models, a FetchStyles call, and a BannersChanged event
 * carrying a bool.
 */
using Infrastructure.Models.UI;
using System;
using System.Collections.Generic;

namespace Infrastructure.Services.Styles
{
    public interface IStylesService
    {
        List<BannerViewModel> Banners { get; }

        void FetchStyles();

        event EventHandler<bool> BannersChanged;
    }
}
