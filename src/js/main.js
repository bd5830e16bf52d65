// Shows the page's receipt, the element with id "receipt", which the page keeps hidden until then.
function launchModal() {
    document.getElementById("receipt").style.display = "block";
}
