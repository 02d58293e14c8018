/*
 * Builds a MudTheme for LeptonX with light and dark palettes, typography and a default corner
 * radius. Both palettes share the same Primary, Secondary, Success, Info, Warning and Error
 * values. They differ only in background, surface, text, table, divider and action colors.
 * Headings step down from 2rem for H1 to 0.875rem for H6, which matches the default body size, and
 * all use weight 600. Buttons keep their text case because TextTransform is none.
 */
using MudBlazor;

namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorLeptonXTheme;

/// <summary>
/// Provides the MudBlazor theme for LeptonX.
/// </summary>
public static class LeptonXMudTheme
{
    /// <summary>
    /// Creates the MudBlazor theme with LeptonX-derived color palette.
    /// </summary>
    public static MudTheme Create()
    {
        // Because it starts from a default MudTheme, every property not assigned below keeps
        // MudBlazor's own default, such as the heading line heights, which are never set here.
        var theme = new MudTheme();

        // Light palette
        theme.PaletteLight = new PaletteLight
        {
            Primary = "#355dff",

            Secondary = "#6c5dd3",

            Success = "#4fbf67",

            Info = "#438aa7",

            Warning = "#ff9f38",

            Error = "#c00d49",

            Background = "#f5f5f7",

            Surface = "#ffffff",

            TextPrimary = "#686b6e",

            TextSecondary = "#9198a5",

            TableLines = "#e7e9ec",

            // Table stripe slightly off white
            TableStriped = "#fafafa",

            TableHover = "#f0f0f2",

            // Divider
            Divider = "#e7e9ec",
            LinesDefault = "#e7e9ec",

            // Action
            ActionDefault = "#686b6e",
            ActionDisabled = "#bbb",
            ActionDisabledBackground = "#f5f5f7"
        };

        // Dark palette
        theme.PaletteDark = new PaletteDark
        {
            Primary = "#355dff",

            Secondary = "#6c5dd3",

            Success = "#4fbf67",

            Info = "#438aa7",

            Warning = "#ff9f38",

            Error = "#c00d49",

            Background = "#121212",

            Surface = "#1b1b1b",

            TextPrimary = "#9ca5b4",

            TextSecondary = "#777d87",

            TableLines = "#222",
            TableStriped = "#1e1e1e",
            TableHover = "#252525",

            // Divider
            Divider = "#222",
            LinesDefault = "#222",

            // Action
            ActionDefault = "#9ca5b4",
            ActionDisabled = "#444",
            ActionDisabledBackground = "#1b1b1b"
        };

        // Typography — Inter-based font stack
        theme.Typography = new Typography
        {
            Default = new DefaultTypography
            {
                FontFamily = [
                    "Inter", "-apple-system", "BlinkMacSystemFont", "Segoe UI",
                    "Roboto", "Helvetica Neue", "Arial", "sans-serif"
                ],
                FontSize = "0.875rem",
                LineHeight = "1.5"
            },
            H1 = new H1Typography { FontSize = "2rem", FontWeight = "600" },
            H2 = new H2Typography { FontSize = "1.75rem", FontWeight = "600" },
            H3 = new H3Typography { FontSize = "1.5rem", FontWeight = "600" },
            H4 = new H4Typography { FontSize = "1.25rem", FontWeight = "600" },
            H5 = new H5Typography { FontSize = "1rem", FontWeight = "600" },
            H6 = new H6Typography { FontSize = "0.875rem", FontWeight = "600" },
            Body1 = new Body1Typography { FontSize = "0.875rem", LineHeight = "1.5" },
            Body2 = new Body2Typography { FontSize = "0.8125rem", LineHeight = "1.5" },
            Button = new ButtonTypography { FontSize = "0.875rem", FontWeight = "500", TextTransform = "none" },
            Subtitle1 = new Subtitle1Typography { FontSize = "0.875rem" },
            Subtitle2 = new Subtitle2Typography { FontSize = "0.8125rem" }
        };

        // Border radius to match LeptonX style
        theme.LayoutProperties = new LayoutProperties
        {
            DefaultBorderRadius = "0.5rem"
        };

        // Nothing is cached, so each call returns a separate theme and a caller can change its
        // palette without affecting themes returned by other calls.
        return theme;
    }
}
