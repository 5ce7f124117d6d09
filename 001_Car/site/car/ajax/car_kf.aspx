<%@ Page Language="C#" Inherits="Car.Car.ajax.car_kf" %>
