// Client script of the site's menus (MenuUC).

// Shows the level-2 panel whose ParentId matches the chosen top menu and hides the other level-2 panels; the
// sub-menu link given, if any, gets the focus.
function ShowSubMenu(parentId, subMenuId) {
    var panels = document.querySelectorAll('div[id*="DivLvl2_"][ParentId]');
    for (var i = 0; i < panels.length; i++) {
        panels[i].style.display = panels[i].getAttribute('ParentId') == parentId ? '' : 'none';
    }
    var subMenu = subMenuId ? document.getElementById(subMenuId) : null;
    if (subMenu) {
        subMenu.focus();
    }
    return false;
}

// Hides a panel; its id, such as DivLvl2_2, comes without the control's client-id prefix.
function HideSubMenu(id, bHide) {
    var panel = document.querySelector('div[id$="_' + id + '"], div#' + id);
    if (panel && bHide) {
        panel.style.display = 'none';
    }
    return false;
}

// Lets through only the keys that a quote name takes; Enter submits the quote.
function ValidQuoteKeyPress(e) {
    if (e.key == 'Enter') {
        return SubmitQuotes();
    }
    if (e.key.length > 1 || e.ctrlKey || e.altKey || e.metaKey) {
        return true;
    }
    return /^[A-Za-z0-9&.\- ]$/.test(e.key);
}

// Refuses an empty quote box; otherwise the button posts.
function SubmitQuotes() {
    var box = document.querySelector('input[id$="txtQuotes"]');
    if (box.value.replace(/\s+/g, '') == '') {
        alert('Please enter a quote name.');
        box.focus();
        return false;
    }
    return true;
}
