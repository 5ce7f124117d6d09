<%@ WebHandler Language="C#" Class="Car.Car.ajax.car_insure_nj" %>
