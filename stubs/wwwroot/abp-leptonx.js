// Stand-in for ABP's and LeptonX's browser scripts (the maker's, not served here): abp.utils.addClassToTag,
// initLeptonX (applies the style stored in the "lpx-style" cookie, else the default one), afterLeptonXInitialization,
// and the mobile navbar's data-lpx-mobile-menu-toggle panels (a toggle opens its panel and closes the others, a second
// click or a followed link closes it).
var abp = window.abp = window.abp || {};
abp.utils = abp.utils || {};
abp.utils.addClassToTag = function (tagName, className) {
    document.getElementsByTagName(tagName)[0].classList.add(className);
};

function initLeptonX(layout, defaultStyle, containerWidth) {
    var stored = document.cookie.split('; ').find(function (c) { return c.indexOf('lpx-style=') === 0; });
    var style = stored ? decodeURIComponent(stored.substring('lpx-style='.length)) : defaultStyle;
    var body = document.body;
    Array.from(body.classList).filter(function (c) { return c.indexOf('lpx-theme-') === 0; })
        .forEach(function (c) { body.classList.remove(c); });
    body.classList.add('lpx-theme-' + style);
    body.setAttribute('data-lpx-layout', layout);
}

function afterLeptonXInitialization(layout, style) {
}

document.addEventListener('click', function (event) {
    var toggle = event.target.closest('[data-lpx-mobile-menu-toggle]');
    var container = event.target.closest('.lpx-mobile-navbar-container');
    if (!container || !container.querySelector('[data-lpx-mobile-menu-toggle]')) {
        return;
    }

    var menu = container.querySelector('.lpx-mobile-menu');
    var panels = menu.querySelectorAll('[data-lpx-mobile-menu]');
    var open = null;
    if (toggle) {
        var name = toggle.getAttribute('data-lpx-mobile-menu-toggle');
        var panel = menu.querySelector('[data-lpx-mobile-menu="' + name + '"]');
        open = menu.classList.contains('hidden') || panel.classList.contains('d-none') ? panel : null;
    } else if (!event.target.closest('.lpx-mobile-menu a[href]')) {
        return;
    }

    menu.classList.toggle('hidden', !open);
    panels.forEach(function (p) { p.classList.toggle('d-none', p !== open); });
    container.querySelectorAll('[data-lpx-mobile-menu-toggle]').forEach(function (t) { t.classList.toggle('active', !!open && t === toggle); });
});
