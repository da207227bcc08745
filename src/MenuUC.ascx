<%@ Control Language="C#" AutoEventWireup="true" Inherits="MenuUC" %>
<div id="divQuote" runat="server" class="quoteC flRt">
    <input type="text" id="txtQuotes" name="qoute_name" maxlength="30" class="quoteName mT4" style="text-transform: uppercase"
        onkeydown="javascript:return ValidQuoteKeyPress(event);" />
    <asp:ImageButton ID="Image1" runat="server" ImageAlign="AbsMiddle" ImageUrl="~/images/btn_quote.jpg" AlternateText="Find Quote"
        ToolTip="Find Quote" CssClass="quoteBtn mT4" OnClientClick="javascript:return SubmitQuotes();" />
</div>
<div id="MainDiv" runat="server"></div>
