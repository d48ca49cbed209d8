/*
 * Exposes one settable, globally shared service provider, which stays null until assigned.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using System;
using Microsoft.Extensions.DependencyInjection;
namespace LANBELIO.MAUI.Platform;
public static class ServiceHelper
{
    public static IServiceProvider Services { get; set; }
}
