<%@ Page Language="C#" Inherits="Car.Car.ajax.savekm" %>
