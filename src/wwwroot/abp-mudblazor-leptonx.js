// The theme's script: the style picker switches the page's LeptonX style, remembers it in the "lpx-style" cookie that
// the style provider reads on the next load, and tells each registered layout whether MudBlazor's dark mode is on.
window.abpMudBlazorLeptonX = (function () {
    var themeCallbacks = [];

    return {
        registerThemeCallback: function (dotNetReference) {
            themeCallbacks.push(dotNetReference);
        },

        switchStyle: function (style) {
            var body = document.body;
            Array.from(body.classList).filter(function (c) { return c.indexOf('lpx-theme-') === 0; })
                .forEach(function (c) { body.classList.remove(c); });
            body.classList.add('lpx-theme-' + style);
            document.cookie = 'lpx-style=' + encodeURIComponent(style) + ';path=/;max-age=31536000;samesite=lax';

            themeCallbacks.slice().forEach(function (dotNetReference) {
                dotNetReference.invokeMethodAsync('OnLeptonXThemeChanged', style === 'dark').catch(function () {
                    themeCallbacks.splice(themeCallbacks.indexOf(dotNetReference), 1);
                });
            });
        }
    };
})();
