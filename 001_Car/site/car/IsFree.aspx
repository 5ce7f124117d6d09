<%@ Page Language="C#" Inherits="Book.Book.IsFree" %>
